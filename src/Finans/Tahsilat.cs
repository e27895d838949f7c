using DranoTor.Enums;

namespace DranoTor.Finans
{
    /// <summary>
    /// Collection (tahsilat) entry: the <see cref="Odeme"/> page saved as a
    /// Tahsilat Makbuzu (Evraktip=1; Odeme sends 64, Tediye Makbuzu).
    /// </summary>
    public class Tahsilat : Odeme
    {
        public Tahsilat(string pkt) : base(pkt)
        {
            LblBaslik.Text = Title = "Tahsilat";
            evraktip = "1";
            hizliErisimSayfasi = SAYFALAR.MOBIL_FINANS_Tahsilat;
        }
    }
}
