/*
 * Shows completed quotes from a remote HTTP API for a chosen date range and customer, and keeps a
 * quick-access icon in step with whether this page is bookmarked. On every appearance it checks
 * the account session in the background and refills the customer field from the locally stored
 * settings row. The two date pickers keep dd/MM/yyyy strings in trh1 and trh2, which TeklifGetir
 * puts into the request along with the stored CariKodu. Tapping a row copies its series, number
 * and customer into static fields and then opens a popup, while the clear button empties the
 * stored customer.
 */
using DranoTor.Modull;
using DranoTor.Siparisler;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;
using DranoTor.Enums;

namespace DranoTor.TeklifDurumu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TamamlananTeklif : ContentPage
    {
        
        /// <summary>
        /// These are static and are set on each row tap just before the popup is pushed, so they
        /// always hold the last tapped row's values.
        /// </summary>
        public static string tiklanan_evrak_no = "";
        public static string tiklanan_EvrakSeri = "";
        public static string tiklanan_cari = "";
        /// <summary>
        /// Both are sent unchanged in the query string as dd/MM/yyyy text. They are set by
        /// Tarih1/Tarih2 and by the DateSelected handlers.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        List<TeklifModel> lst = new List<TeklifModel>();

        public TamamlananTeklif()
        {
            InitializeComponent();
            BtnCari.Clicked += BtnCari_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;

            // The constructor passes an empty page name and the tap handler passes this page's
            // name. In both cases the icon is filled only if the returned list contains this
            // page's name.
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The first modal page must be the MasterDetail. Otherwise md is null and the awaited
            // call throws.
            MasterPage.MasterDetail md = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail;
            if ((await md.HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_TEKLIFDURUMU_Tamamlanan.ToString()).FirstOrDefault() != null)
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
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // VeritabaniTemizle is not awaited, so the entry clears at once while the stored
            // customer is cleared in the background.
            VeritabaniTemizle();
            EntryCari.Text = "";
        }
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            TeklifGetir();
        }
        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            // When this page appears again, OnAppearing refills EntryCari from the stored CariAdi.
            Navigation.PushAsync(new Ortak.Cariler(EntryCari.Text));
        }
        async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                // With no connection the session check is skipped after the alert.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();

                String url;

                HttpClient client2 = new System.Net.Http.HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are stored encrypted and decrypted for each request, and the login
                // name and password go in as query parameters.
                url = "http://" + Sifrele.DBTdecrypt(Ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Ayarlar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Ayarlar.First().login_kul_adi + "&sifre=" + Ayarlar.First().login_sifre;
                var stringdata2 = await client2.GetStringAsync(url);
                KullaniciModel _Kullanici = JsonConvert.DeserializeObject<KullaniciModel>(stringdata2);
                // For one fixed host the session check is skipped. For any other host, an
                // OnlineKod that differs from the locally stored one ends the whole process.
                if (Sifrele.DBTdecrypt(Ayarlar.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (_Kullanici.OnlineKod != Ayarlar.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
                }
                catch
                {
                }


            }
        }
        /// <summary>
        /// Dates are initialised only once per page instance, so returning from another page keeps
        /// the user's chosen range.
        /// </summary>
        bool tarihlerAyarlandi;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol is not awaited and runs alongside the rest of this method.
            Kontrol();
            if (!tarihlerAyarlandi)
            {
                tarihlerAyarlandi = true;
                Tarih1();
                Tarih2();
            }
            EntryCari.Text = "";
           
            List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
            // A null stored name becomes an empty field.
            EntryCari.Text = Ayarlar.First().CariAdi ?? "";
        }
        async void TeklifGetir()
        {
            try
            {
                List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();
                // The filter comes from the stored CariKodu, not from the entry text, and is empty
                // when no customer is stored.
                string CariKodu = Ayarlar.First().CariKodu ?? "";
                // Clearing the list first means a failed request leaves it empty rather than
                // showing older results.
                liste_stokayrintisi.ItemsSource = null;
                UserDialogs.Instance.ShowLoading("Sipariş Raporu Getiriliyor...", MaskType.Gradient);

                HttpClient client2 = new System.Net.Http.HttpClient();
                client2.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(Ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(Ayarlar.First().Port) + "/api/EkoYeni/TeklifDurumuGetirOnaylananBekleyenTamamlanan/?CariKod=" + CariKodu + "&BaslamaTarihi=" + trh1 + "&BitisTarihi=" + trh2 + "&TeklifTuru=Tamamlanan&user=" + Ayarlar.First().login_kul_adi + "&sifre=" + Ayarlar.First().login_sifre;
                var stringdata2 = await client2.GetStringAsync(url);

                var lstTeklifModel = JsonConvert.DeserializeObject<List<TeklifModel>>(stringdata2);
                UserDialogs.Instance.HideLoading();
                liste_stokayrintisi.ItemsSource = lstTeklifModel;
            }
            catch
            {
                // On any failure the loading mask is removed and the list stays empty.
                UserDialogs.Instance.HideLoading();
            }
        }

        void Tarih1()
        {
            //***Min Max Date Sınırlamaları***//
            PickerTarihilk.MinimumDate = DateTime.Now.AddYears(-5).Date;
            // The allowed range runs from five years back through tomorrow, and the start date
            // defaults to one year before today.
            PickerTarihilk.MaximumDate = DateTime.Now.Date.AddDays(1);
            PickerTarihilk.Date = DateTime.Now.Date.AddYears(-1);
            PickerTarihilk.Format = "dd/MM/yyyy";
            // The string is taken straight from the picker, so trh1 is set even if the user never
            // picks a date.
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }
        void Tarih2()
        {
            //***Min Max Date Sınırlamaları***//
            PickerTarihSon.MinimumDate = DateTime.Now.Date.AddYears(-5);
            PickerTarihSon.MaximumDate = DateTime.Now.Date.AddDays(1);
            //***Date Picker Ayarlanıyor***//
            PickerTarihSon.Date = DateTime.Now.Date;
            PickerTarihSon.Format = "dd/MM/yyyy";
            // With these defaults the request covers the last year up to today.
            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }

        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            // The handlers copy each picked date into its string, and no start-before-end check is
            // done.
            trh1 = PickerTarihilk.Date.Date.ToString("dd/MM/yyyy");
        }

        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            trh2 = PickerTarihSon.Date.Date.ToString("dd/MM/yyyy");
        }

        [Obsolete]
        async void liste_stokayrintisi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item must be a TeklifModel, otherwise item is null.
            var item = e.Item as TeklifModel;
            tiklanan_EvrakSeri = item.EvrakSeri;
            tiklanan_evrak_no =item.EvrakSıra.ToString();
            tiklanan_cari = item.CariKodu;

            await PopupNavigation.PushAsync(new PopupTamamlananTeklif(), true);
        }
        async void VeritabaniTemizle()
        {
            List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();

            // The first settings row is reloaded by its ID, its customer fields are blanked, and
            // the row is saved back.
            Ayar toDoItem = await App.Database.IDileGetirAsync(Ayarlar.First().ID);

            toDoItem.CariAdi = "";
            toDoItem.CariKodu = "";

            await App.Database.KaydetAsync(toDoItem);
        }
    }
}
