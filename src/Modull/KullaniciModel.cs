/*
 * Holds one user's identity, password text, serial and online codes, user type and two sets of
 * connection settings, each an address, port and database name, the second set ending in Mikro.
 * The permission list is not created here, so it is null until assigned and must be checked before
 * iterating.
 */
using System.Collections.Generic;

namespace DranoTor.Modull
{
    public class KullaniciModel
    {
        public int Id { get; set; }
        public int? User_no { get; set; }
        public string User_name { get; set; }
        public string User_LongName { get; set; }
        public string Sifre { get; set; }
        public string SeriNo { get; set; }
        public string OnlineKod { get; set; }
        public short? KullaniciTipi { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string DatabaseAdi { get; set; }
        public string IpMikro { get; set; }
        public string PortMikro { get; set; }
        public string DatabaseAdiMikro { get; set; }
        public List<KullaniciYetki> KullaniciYetkiListesi { get; set; }
    }
}
