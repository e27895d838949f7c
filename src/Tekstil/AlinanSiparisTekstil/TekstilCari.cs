/*
 * Xamarin.Forms page for choosing the customer and related fields before adding products to a
 * textile order. Each time it appears it refills the customer code, name, balance, SorM and
 * personnel entries from the first stored settings record. Buttons push the customer, SorM and
 * personnel pickers or the product page, and exit asks for confirmation before popping. A star
 * image shows and toggles whether the page is among the shortcuts.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Tekstil.AlinanSiparisTekstil
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TekstilCari : ContentPage
    {

        public List<VeriModel> veriler;
        public static string sayfa_adi = "TekstilCari";
        public static string Text_degeri_cari_arama = "";
        ArrayList liste = new ArrayList();
        public TekstilCari()
        {


            InitializeComponent();


        BtnSec.Clicked += BtnSec_Clicked;
        Btn_ileri.Clicked += Btn_ileri_Clicked;
        Btn_Cikis.Clicked += Btn_Cikis_Clicked;
        BtnPlasiyer.Clicked += BtnPlasiyer_Clicked;
        BtnSrm.Clicked += BtnSrm_Clicked;

        // An empty key only reads the shortcut list, so on load the star reflects whether this
        // page is on it.
        SetHizliErisim("");

    }

    async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
    {
        // Unlike the empty key used on load, this passes the page's own key, then redraws the star
        // from the returned list.
        SetHizliErisim(Enums.SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis.ToString());
    }
    public async void SetHizliErisim(string _SAYFALAR)
    {
        // Assumes the first modal page is a MasterPage.MasterDetail; any other page there makes
        // the cast null and the await throws. The star image only reflects whether this page's key is
        // among the returned shortcuts.
        string Data = (await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_TEKSTIL_AlinanSiparis.ToString()).FirstOrDefault();

        // Data is null when the key is absent from the returned list, giving the empty star;
        // ClassId mirrors the image state.
        if (Data != null)
        {
            HizliErisim.Source = "DOLU.png";
            HizliErisim.ClassId = "DOLU";
        }
        else
        {
            HizliErisim.Source = "BOS.png";
            HizliErisim.ClassId = "BOS";
        }
    }

    /// <summary>
    /// Also runs when a pushed picker page pops back, so the entries are reloaded from storage each
    /// time.
    /// </summary>
    protected override async void OnAppearing()
    {
        base.OnAppearing();



        try
        {
            // First() throws when no record exists; the catch below then leaves every entry
            // unchanged.
            var ayar = (await App.Database.VerileriGetirAsync()).First();
            Entry_kodu.Text = ayar.CariKodu ?? ""; Entry_adi.Text = ayar.CariAdi ?? ""; Entry_bakiye.Text = ayar.CariBakiye ?? "";
            EntrySrm.Text = ayar.SorM_Adi ?? ""; EntryPlasiyer.Text = ayar.Personel_Adi ?? "";

            // Stored in a static field, so it outlives this page instance.
            plasiyer_kodu = ayar.Personel_Kodu ?? "";

        }
        catch (Exception)
        {
        }



    }


    private void BtnSrm_Clicked(object sender, EventArgs e)
    {
        // The current SorM text is handed to the picker.
        Navigation.PushAsync(new SorM(EntrySrm.Text));
    }

    private void BtnPlasiyer_Clicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new Personeller());
    }

    async void Btn_Cikis_Clicked(object sender, EventArgs e)
    {
        await BackButtonPressed();

    }

    void Btn_ileri_Clicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new TekstilUrunEkle());
    }
    void BtnSec_Clicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new DranoTor.Ortak.Cariler(Entry_kodu.Text));
    }


    public async Task BackButtonPressed()
    {
        var result = await this.DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR");
        // Only the EVET answer returns true and pops the page.
        if (result)
        {
            await Navigation.PopAsync();
        }

    }






    /// <summary>
    /// Static, so it is shared by every instance of this page.
    /// </summary>
    public static string plasiyer_kodu = "";
    public static string gelen_sayfa_adi = "";
}
}
