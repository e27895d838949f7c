/*
 * Lists approved offers for one customer code and a date range, fetched as JSON from a server
 * whose address and port are decrypted from the first locally stored Ayar record. Each time the
 * page appears it starts a session check, sets the default dates on the first appearance only, and
 * refills the customer entry from that record. The Getir button loads the list. Tapping a row
 * copies its series, number and customer code into static fields, then opens a popup. The clear
 * button blanks the stored customer name and code, and the quick-access icon shows whether this
 * page is in the master page's list.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace DranoTor.TeklifDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnaylananTeklif : ContentPage
    {
        /// <summary>
        /// These are filled in the item-tap handler just before the popup is pushed; because they
        /// are static, every instance shares them and they outlive the page.
        /// </summary>
        public static string tiklanan_evrak_no = "";
        public static string tiklanan_EvrakSeri = "";
        public static string tiklanan_cari = "";

        /// <summary>
        /// The start and end dates are kept as dd/MM/yyyy strings and put into the query unchanged;
        /// Tarih1/Tarih2 and the DateSelected handlers keep them in step with the pickers.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        private List<VeriModel> lst = new List<VeriModel>();

        public OnaylananTeklif()
        {
            InitializeComponent();
            BtnCari.Clicked += BtnCari_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;

            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The first modal page must be a MasterDetail, or the cast gives null and the call
            // throws; the icon is filled only if the returned list contains this page's name.
            var jsonList1 = await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR);
            if (jsonList1.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_TEKLIFDURUMU_Onaylanan.ToString()).FirstOrDefault() != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId mirrors the icon as DOLU or BOS text.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // VeritabaniTemizle is not awaited, so the entry is cleared before the record save
            // finishes.
            VeritabaniTemizle();
            EntryCari.Text = "";
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            TeklifGetir();
        }
        
        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            // On return, OnAppearing reloads CariAdi from the database and overwrites whatever the
            // entry then holds.
            Navigation.PushAsync(new Ortak.Cariler(EntryCari.Text));
        }
      
        /// <summary>
        /// This is a single-session check: if the server's OnlineKod differs from the stored one,
        /// it shows an alert and kills the process. Any exception (network, parsing, or First on an
        /// empty settings list) ends the check with no message.
        /// </summary>
        private async void Kontrol()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> verilerimiz = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                var uri = "http://" + Sifrele.DBTdecrypt(verilerimiz.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(verilerimiz.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + verilerimiz.First().login_kul_adi + "&sifre=" + verilerimiz.First().login_sifre;

                string content = await client.GetStringAsync(uri);
                KullaniciModel kullanici = JsonConvert.DeserializeObject<KullaniciModel>(content);

                // When the decrypted address equals this fixed value, the OnlineKod comparison is
                // skipped.
                if (Sifrele.DBTdecrypt(verilerimiz.First().VeriTabaniYolu) == "203.0.113.10")
                { }
                else
                {
                    if (kullanici.OnlineKod != verilerimiz.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch (Exception)
                {
                }
            }
        }
        
        /// <summary>
        /// The default dates are set only on the first appearance, so dates the user picked survive
        /// a return from Cariler or the popup.
        /// </summary>
        bool tarihlerAyarlandi;
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Kontrol is not awaited, so it runs alongside the rest of OnAppearing.
            Kontrol();
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                Tarih1();
                Tarih2();
            }


            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            EntryCari.Text = ayarlar.First().CariAdi ?? "";
        }

        private async void TeklifGetir()
        {
            try
            {
                List<Ayar> ayarlarCari = await App.Database.VerileriGetirAsync();
                // The query uses the stored CariKodu, not the entry text; a null code becomes an
                // empty parameter.
                string cari = ayarlarCari.First().CariKodu ?? "";

                // The old results are cleared first, so a failed request leaves the list empty
                // rather than stale.
                liste_stokayrintisi.ItemsSource = null;
                UserDialogs.Instance.ShowLoading("Sipariş Raporu Getiriliyor...", MaskType.Clear);

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                
                var uri = "http://"+ Sifrele.DBTdecrypt(ayarlarCari.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlarCari.First().Port) + "/api/EkoYeni/TeklifDurumuGetirOnaylananBekleyenTamamlanan/?CariKod=" + cari + "&BaslamaTarihi=" + trh1 + "&BitisTarihi=" + trh2 + "&TeklifTuru=Onaylanan&user=" + ayarlarCari.First().login_kul_adi + "&sifre="+ ayarlarCari.First().login_sifre;

                string jsonDegerler = await client.GetStringAsync(uri);
                var jsonList = JsonConvert.DeserializeObject<List<TeklifModel>>(jsonDegerler);

                UserDialogs.Instance.HideLoading();

                liste_stokayrintisi.ItemsSource = jsonList;
            }
            catch
            {
                // The loading overlay is hidden on both paths so it never stays up after an error.
                UserDialogs.Instance.HideLoading();
            }
        }

        private void Tarih1()
        {
            // Both pickers allow five years back through tomorrow; the start date defaults to one
            // year before today and the end date defaults to today.
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihilk.MaximumDate = DateTime.Now.AddDays(1).Date;
            PickerTarihilk.Date = DateTime.Now.AddYears(-1).Date;
            PickerTarihilk.Format = "dd/MM/yyyy";
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }

        private void Tarih2()
        { 
            PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-5).Date;
            PickerTarihSon.MaximumDate = DateTime.Now.AddDays(1).Date;
            PickerTarihSon.Date = DateTime.Now.Date;
            PickerTarihSon.Format = "dd/MM/yyyy";
            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }

        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Only the picker's date part is kept, formatted the same way as in Tarih1.
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }

        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }

        [Obsolete]
        
        private async void liste_stokayrintisi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var degerler = e.Item as TeklifModel;
            tiklanan_EvrakSeri = degerler.EvrakSeri;
            // EvrakSıra is stored as text so all three tapped values are strings.
            tiklanan_evrak_no = degerler.EvrakSıra.ToString();
            tiklanan_cari = degerler.CariKodu;

            await PopupNavigation.PushAsync(new PopupOnaylananTeklif(), true);
        }

        private async void VeritabaniTemizle()
        {
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            // The first record is reloaded by its ID before its customer fields are blanked and
            // saved.
            Ayar profil = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            profil.CariAdi = "";
            profil.CariKodu = "";
            await App.Database.KaydetAsync(profil);
        }
    }
}
