/*
 * Holds a name, code and currency byte for two sources side by side, the kas_ fields and the ban_
 * fields; unset strings stay null and unset currency bytes stay 0.
 */
namespace DranoTor.Modull
{
    public class KasaListe
    {
        //KasaListesi:
        public string kas_isim { get; set; }
        public string kas_kod { get; set; }
        public byte kas_doviz_cinsi { get; set; }
        //BankaListesi:
        public string ban_ismi { get; set; }
        public string ban_kod { get; set; }
        public byte ban_doviz_cinsi { get; set; }
    }
}
