/*
 * Turns ASCII text into lowercase letters and back. DBTencrypt splits each byte into a quotient
 * and a remainder by 25 and writes each part as a letter counted from 'a', doubling the length;
 * DBTdecrypt rebuilds each byte from consecutive letter pairs.
 */
using System.Collections.Generic;
using System.Text;

namespace DranoTor.Modull
{
    public class Sifrele
    {
        public static string DBTencrypt(string gelen)
        {
            byte[] c = Encoding.ASCII.GetBytes(gelen);
            List<byte> k = new List<byte>();
            foreach (var item in c)
            {
                // ASCII bytes run from 0 to 127, so x is 0 to 5 and each pair falls in 'a' to 'f'
                // then 'a' to 'y'; for example 'A' is 65, giving 2 and 15, so the letters 'c' and
                // 'p'.
                int x = item / 25;
                k.Add(byte.Parse((x + 97).ToString()));
                k.Add(byte.Parse(((item % 25) + 97).ToString()));
            }
            int size = k.Count;
            byte[] j = new byte[size];
            for (int i = 0; i < size; i++)
            {
                j[i] = k[i];
            }
            return (Encoding.ASCII.GetString(j));
        }

        public static string DBTdecrypt(string gelen)
        {
            byte[] c = Encoding.ASCII.GetBytes(gelen);
            byte[] b = new byte[c.Length / 2];
            int g = 0;
            for (int i = 0; i < (c.Length / 2); i++)
            {
                // Reverses the pairing: 'c','p' gives (99-97)*25 + (112-97) = 65. A trailing odd
                // character is skipped by the halved length, and a pair whose value falls outside
                // 0 to 255 makes byte.Parse throw.
                b[i] = byte.Parse(((c[g] - 97) * 25 + c[g + 1] - 97).ToString());
                g += 2;
            }
            return (Encoding.ASCII.GetString(b));
        }
    }
}
