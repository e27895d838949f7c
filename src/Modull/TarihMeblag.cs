/*
 * Pairs a DateTime with a double amount; both are non-nullable.
 */
using System;

namespace DranoTor.Modull
{
    public class TarihMeblag
    {
        public DateTime Tarih { get; set; }
        public double Meblag { get; set; }
    }
}
