/*
 * Groups a text value with four lists of generic four-column StokBilgisiModel_Detay rows. None of
 * the lists is initialised, so each is null until a caller assigns it.
 */
using System.Collections.Generic;

namespace DranoTor.Modull
{
    public class StokBilgisiModel
    {
        public string Data { get; set; }
        public List<StokBilgisiModel_Detay> StokBilgisiModel_Depolar { get; set; }
        public List<StokBilgisiModel_Detay> StokBilgisiModel_Partiler { get; set; }
        public List<StokBilgisiModel_Detay> StokBilgisiModel_Fiyatlar { get; set; }
        public List<StokBilgisiModel_Detay> StokBilgisiModel_DepolarMiktarli { get; set; }
    }
}
