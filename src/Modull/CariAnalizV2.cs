/*
 * Models a party analysis in two shapes. CariAnalizV2 keeps numeric balances with separate
 * _Musteri and _Satici amounts for each document kind, and CariAnalizV2Tumu groups three of these
 * under TL, USD and UPB. CariAnalizV2Sinif flattens the same three groups into one object of
 * strings, with one field per measure and suffix. Nothing here converts between the shapes.
 */
namespace DranoTor.Modull
{
    public class CariAnalizV2
    {
        public double Bakiye { get; set; }
        public double GecikenBakiye { get; set; }
        /// <summary>
        /// AgirlikliOrtalamaVade is text while the other measures are double, so it cannot be
        /// summed or compared numerically without parsing.
        /// </summary>
        public string AgirlikliOrtalamaVade { get; set; }
        public double Irsaliye_Musteri { get; set; }
        public double Irsaliye_Satici { get; set; }
        public double Siparis_Satici { get; set; }
        public double Siparis_Musteri { get; set; }
        public double Konsinye_Musteri { get; set; }
        public double Konsinye_Satici { get; set; }
        public double Cek_Musteri { get; set; }
        public double Cek_Satici { get; set; }
        public double Senet_Musteri { get; set; }
        public double Senet_Satici { get; set; }
        public double Diger_Musteri { get; set; }
        public double Diger_Satici { get; set; }
    }
    /// <summary>
    /// Each group has one string per measure, so the _Musteri and _Satici pairs of CariAnalizV2
    /// have no separate fields here.
    /// </summary>
    public class CariAnalizV2Sinif
    {
        //TL
        public string Bakiye_TL { get; set; }
        public string GecikenBakiye_TL { get; set; }
        public string AOrtalamaVade_TL { get; set; }
        public string Irsaliye_TL { get; set; }
        public string Siparis_TL { get; set; }
        public string Konsinye_TL { get; set; }
        public string Cek_TL { get; set; }
        public string Senet_TL { get; set; }
        public string Diger_TL { get; set; }
        //USD
        public string Bakiye_USD { get; set; }
        public string GecikenBakiye_USD { get; set; }
        public string AOrtalamaVade_USD { get; set; }
        public string Irsaliye_USD { get; set; }
        public string Siparis_USD { get; set; }
        public string Konsinye_USD { get; set; }
        public string Cek_USD { get; set; }
        public string Senet_USD { get; set; }
        public string Diger_USD { get; set; }
        //UPB
        public string Bakiye_UPB { get; set; }
        public string GecikenBakiye_UPB { get; set; }
        public string AOrtalamaVade_UPB { get; set; }
        public string Irsaliye_UPB { get; set; }
        public string Siparis_UPB { get; set; }
        public string Konsinye_UPB { get; set; }
        public string Cek_UPB { get; set; }
        public string Senet_UPB { get; set; }
        public string Diger_UPB { get; set; }
    }
    public class CariAnalizV2Tumu
    {
        /// <summary>
        /// The three group properties start as null, so a reader must check each one before use.
        /// </summary>
        public CariAnalizV2 TL { get; set; }
        public CariAnalizV2 USD { get; set; }
        public CariAnalizV2 UPB { get; set; }
    }
}
