/*
 * Loads stock counts for the configured depot from an HTTP API over a date range and opens a
 * chosen count on the MOBIL_Stok_StokSayim page. Server host, port, depot ID and login details
 * come from the first row that App.Database.VerileriGetirAsync returns, and each request builds
 * its URL from that row. Each time the page appears, it sets its default dates once, checks
 * connectivity and the account's online code, and fills the depot entry from stored settings. The
 * date pickers keep trh1 and trh2 as dd/MM/yyyy strings, which are sent unchanged as query
 * parameters.
 */
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using System.Collections;
using Plugin.Connectivity;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Drawing;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json;
using System.Diagnostics;
using DranoTor.MasterPage;
using DranoTor.Depolar;
using Syncfusion.SfDataGrid.XForms;
using DranoTor.Enums;

namespace DranoTor.Stok
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MOBIL_Stok_StokSayimaDevam : ContentPage
    {
        public double birim_miktar;

		List<DepoMiktarModel> DepoMiktarModelListesi = new List<DepoMiktarModel>();
		StokBilgisiModel StokBilgisiModel = new StokBilgisiModel();
		 

		/// <summary>
		/// Static, so every instance of this page shares it; the constructor clears it whenever a
		/// new page is built.
		/// </summary>
		public static ArrayList sayim_bilgileri = new ArrayList();
        public static double liste_adet_tutar = 0;
        public double listedeki_satir_sayisi_toplam_tutar;

        public static decimal? toplamvergi = 0;
        public static decimal? liste_satir_vergi = 0;

        public List<VeriModel> birimDegerleri = new List<VeriModel>();
        public static string Text_stok_degeri = "";

        public string donenKatsayi = "1";

        public string trh1 = "";
        public string trh2 = "";

        public string stok_ad = "";
        public string stk_barcode_stok_adi = "";
        public string gelen_birim_degeri = "";

        public string sayfa_adiii = "Siparis_Ekleme";

        public string gelen_paket_adi = "";

        public string brim_adi = "";
        public string vergi = "";
        public string satir_toplami = "";
        public string barkod_kod = "";
        public string trh = "";

        List<CustomerPdf> customerDetails = new List<CustomerPdf>();

        /// <summary>
        /// The constructor stores ad in gelen_paket_adi and wires the two buttons in code. It then
        /// sets the quick-access icon with an empty page argument, while the tap handler passes
        /// this page's name instead.
        /// </summary>
        public MOBIL_Stok_StokSayimaDevam(string ad)
        {
			InitializeComponent();

            EntryDepo.Focus();

            gelen_paket_adi = ad;
            sayim_bilgileri.Clear();
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnListele_Depo.Clicked += BtnListele_Depo_Clicked;

            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender,EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_STOK_StokSayimaDevam.ToString());
        }
        /// <summary>
        /// Asks the MasterDetail found first on the modal stack for its quick-access list. If that
        /// list contains this page's name, the icon shows DOLU.png; otherwise it shows BOS.png.
        /// ClassId is set to the matching state name.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {

            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_STOK_StokSayimaDevam.ToString()).FirstOrDefault() != null)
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
		/// Sets the allowed range from three years back to tomorrow and preselects one year ago. It
		/// writes that same day into trh1 so a search works before the user touches the picker.
		/// </summary>
		void Tarih1()
		{
			PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-3);
			PickerTarihilk.MaximumDate = Convert.ToDateTime(DateTime.Now.AddDays(1));
			PickerTarihilk.Date = DateTime.Now.AddYears(-1);
			PickerTarihilk.Format = "dd/MM/yyyy";
			trh1 = DateTime.Now.AddYears(-1).ToString("dd/MM/yyyy");
		}
		/// <summary>
		/// Works like Tarih1 but preselects today, so the default range covers the last year up to
		/// today.
		/// </summary>
		void Tarih2()
		{
			PickerTarihSon.MinimumDate = DateTime.Now.AddYears(-3);
			PickerTarihSon.MaximumDate = Convert.ToDateTime(DateTime.Now.AddDays(1));
			PickerTarihSon.Date = DateTime.Now;
			PickerTarihSon.Format = "dd/MM/yyyy";
			trh2 = DateTime.Now.ToString("dd/MM/yyyy");
		}
		/// <summary>
		/// The picker handlers keep trh1 and trh2 in the same dd/MM/yyyy format that Tarih1 and
		/// Tarih2 produce.
		/// </summary>
		private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
		{
			trh1 = e.NewDate.ToString("dd/MM/yyyy");
		}
		private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
		{
			trh2 = e.NewDate.ToString("dd/MM/yyyy");
		}
		/// <summary>
		/// OnAppearing runs again when the user returns from pages pushed here, such as Depos or
		/// MOBIL_Stok_StokSayim. This flag stops the user's chosen dates from being reset to the
		/// defaults at that point.
		/// </summary>
		bool tarihlerAyarlandi;
		protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                Tarih1();
                Tarih2();
            }
            // Kontrol and Gelen_Veriler are async void and are not awaited, so their database and
            // network work overlaps.
            Kontrol();

            Gelen_Veriler();
        }
        private async void Gelen_Veriler()
        {
            try
            {
                List<Ayar> ayar = await App.Database.VerileriGetirAsync();
                // An empty settings list makes First throw. The catch swallows the exception and
                // the entry keeps its previous text.
                EntryDepo.Text = ayar.First().depoAdi;

            }
            catch (Exception ex)
            {

            }
        }
        private async void SayimlariGetir() 
        {
            // Both strings are filled on the first appearance, so this check normally passes once
            // the page has been shown.
            if (trh1 != "" && trh2 != "")
            {
                var kullanici = await App.Database.VerileriGetirAsync();

                UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Black);

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

				// HTTP
				var url = "http://" + Sifrele.DBTdecrypt(kullanici.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(kullanici.First().Port) + "/api/EkoYeni/SayimlariGetir/?depoID=" + kullanici.First().depoID + "&tarih1=" + trh1 + "&tarih2=" + trh2 + "&user=" + kullanici.First().login_kul_adi + "&sifre=" + kullanici.First().login_sifre + "";

				// The query carries the depot ID, both dates and the login details. The JSON reply
				// is deserialized as a list of SayimaDevam and bound directly as the list's items.
				var content = await client.GetStringAsync(url);
                List<SayimaDevam> ver = JsonConvert.DeserializeObject<List<SayimaDevam>>(content);
                Liste_Sayimlar.ItemsSource = ver;

                // HideLoading comes after binding, so the loading mask stays visible until the
                // list is populated.
                UserDialogs.Instance.HideLoading();
            }
        }
        private async void Kontrol()
        {
            // With no connection, the page shows an alert and skips the account check entirely.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
                return;
            }
            else
            {
                // Any failure in the request or in parsing is ignored, so an unreachable server
                // does not interrupt the page.
                try
                {
                var kullanici = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

				// HTTP
				var url = "http://" + Sifrele.DBTdecrypt(kullanici.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(kullanici.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + kullanici.First().login_kul_adi + "&sifre=" + kullanici.First().login_sifre + "";

                var content = await client.GetStringAsync(url);

                KullaniciModel kullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(content);
                    // The online-code comparison is skipped for one fixed server host. For any
                    // other host, a server OnlineKod that differs from the stored one is treated
                    // as a login from another device: the user is alerted and the app kills its
                    // own process.
                    if (Sifrele.DBTdecrypt(kullanici.First().VeriTabaniYolu) != "203.0.113.10")
                    {
                        if (kullaniciModel.OnlineKod != kullanici.First().OnlineKod)
                        {
                            await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                            Process.GetCurrentProcess().Kill();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            SayimlariGetir();
        }
        private async void BtnListele_Depo_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Depos());
        }
        private async void Liste_Sayimlar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The sheet offers one action besides Kapat, and only that choice leads anywhere.
            string kt = await DisplayActionSheet("Sayım", "Kapat", null, "SayımaDevam");

            if (kt == "SayımaDevam")
            {
                int mStudIndex = Liste_Sayimlar.TemplatedItems.GetGlobalIndexOfItem(e.Item);
                SayimaDevam Sayim_entery = e.Item as SayimaDevam;
                // The tapped SayimaDevam item from the server list is handed to the count page so
                // that counting can continue on it.
                await Navigation.PushAsync(new MOBIL_Stok_StokSayim(Sayim_entery));
            }
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Looks up the settings row by the ID of the first row and blanks its customer, stock,
        /// unit, price, personnel, barcode and page-name fields. It sets Vergi to 0 and then saves
        /// the row back with KaydetAsync.
        /// </summary>
        async void VeritabaniTemizle()
        {
            var sayfa_ad = await App.Database.VerileriGetirAsync();

            var kaydet = await App.Database.IDileGetirAsync(sayfa_ad.First().ID);

            kaydet.CariAdi = "";
            kaydet.CariKodu = "";
            kaydet.CariBakiye = "";
            kaydet.CariTelefon = "";
            kaydet.StokAdi = "";
            kaydet.StokKodu = "";
            kaydet.Birim = "";
            kaydet.BirimFiyati = "";
            kaydet.SorM_Adi = "";
            kaydet.SorM_Kodu = "";
            kaydet.Personel_Adi = "";
            kaydet.Personel_Kodu = "";
            kaydet.Barkodu = "";
            kaydet.sayfa_adi = "";
            kaydet.Vergi = 0;

            await App.Database.KaydetAsync(kaydet);
        }
    }
}
