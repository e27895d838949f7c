/*
 * Holds one salesperson's sales and bonus amounts, each in an Ana and an Alternatif variant, as
 * nullable doubles.
 */
namespace DranoTor.Modull
{
    public class PlasiyerPrimModel
    {
        public string PlasiyerKodu { get; set; }
        public string PlasiyerAdı { get; set; }
        public double? SatışTutarıAna { get; set; }
        public double? PrimTutarıAna { get; set; }
        public double? SatışTutarıAlternatif { get; set; }
        public double? PrimTutarıAlternatif { get; set; }
    }
}
