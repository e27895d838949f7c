using Acr.UserDialogs;
using DranoTor.Modull;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Ortak
{
    /// <summary>
    /// Account statement that CariAnalizV2 opens from EKSTRE: the on-screen rows (a "TL GRUBU" and a
    /// "USD GRUBU" marker row before each currency's rows), plus the TL/USD statement lists and the
    /// logo path it also passes.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariEkstresi : ContentPage
    {
        public List<CariEkstre> CariEkstreListesi_TL;
        public List<CariEkstre> CariEkstreListesi_USD;
        public string cari_kodu = "";
        public string cari_adi = "";
        public string LogoYolu = "";

        protected override void OnAppearing()
        {
            base.OnAppearing();
            UserDialogs.Instance.HideLoading();
        }

        public CariEkstresi(List<CariEkstreEkran> CariEkstreEkranListesi, List<CariEkstre> _CariEkstreListesi_TL, List<CariEkstre> _CariEkstreListesi_USD, string _cari_kodu, string _cari_adi, string _LogoYolu)
        {
            InitializeComponent();
            CariEkstreListesi_TL = _CariEkstreListesi_TL;
            CariEkstreListesi_USD = _CariEkstreListesi_USD;
            cari_kodu = _cari_kodu;
            cari_adi = _cari_adi;
            LogoYolu = _LogoYolu;
            LblCari.Text = cari_kodu + " - " + cari_adi;
            dataGrid.ItemsSource = CariEkstreEkranListesi;
        }
    }
}
