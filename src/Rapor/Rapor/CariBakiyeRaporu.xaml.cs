/*
 * Loads an account balance report from an HTTP API and shows it in a list that can be sorted by
 * column, filtered by a search bar and striped by row. Server address, port, login and the
 * selected group are read from the first settings row in the local database. OnAppearing restores
 * the group and starts a session check in Kontrol, and Getir fetches the rows into
 * CarilerModelListesi. The sort and filter handlers then build new lists for listView from that
 * field. SetHizliErisim sets the quick-access icon from the list of pages that MasterDetail
 * returns.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariBakiyeRaporu : ContentPage
    {
        /// <summary>
        /// Sent as the group filter in Getir's query string. It is filled from settings in
        /// OnAppearing and emptied by BtnTemizle.
        /// </summary>
        public string CariGrupKodu="";
        /// <summary>
        /// Last fetched rows. Sorting and filtering both start from this full list and not from
        /// what listView shows, so sorting drops an active search filter and a new search drops the
        /// sort order.
        /// </summary>
        public List<CarilerModel> CarilerModelListesi = new List<CarilerModel>();
        /// <summary>
        /// Flips each time any cell appears, so stripe parity follows the order cells appear in,
        /// not the item index.
        /// </summary>
        bool isRowEven;
        /// <summary>
        /// These flags are static, so the sort direction carries over to new instances of the page.
        /// The first tap sorts ascending and the next tap sorts descending.
        /// </summary>
        static bool isAscendingCariKodu = true;
        static bool isAscendingCariAdı = true;
        static bool isAscendingGrupKodu = true;
        static bool isAscendingGrupAdı = true;
        static bool isAscendingBakiye = true;
        SearchBar searchBar;

        public CariBakiyeRaporu()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnCariGrup.Clicked += BtnCariGrup_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            // Passes an empty page key. The icon state depends only on whether the returned list
            // contains this page's key.
            SetHizliErisim("");
        }

        private void BtnCariGrup_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Depolar.CariGrup());
        }

        private async void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // Clears the group both in memory and in the stored settings. Without the save,
            // OnAppearing would bring the old group back.
            CariGrupKodu = "";
            EntryCariGrup.Text = "";
            List<Ayar> lst = await App.Database.VerileriGetirAsync();
            // Reloads the first settings row by its ID before editing it. First throws when the
            // settings table is empty.
            Ayar ayar = await App.Database.IDileGetirAsync(lst.First().ID);
            ayar.CariGrupKodu = "";
            ayar.CariGrupAdi = "";
            await App.Database.KaydetAsync(ayar);
        }

        private async void CariKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingCariKodu == true)
            {
                listView.ItemsSource = CarilerModelListesi.OrderBy(x => x.CariKodu).ToList();
            }
            else
            {
                listView.ItemsSource = CarilerModelListesi.OrderByDescending(x => x.CariKodu).ToList();
            }
            // The flag flips after sorting, so taps alternate between ascending and descending.
            // For example, an ascending sort sets the flag to false, and the next tap sorts
            // descending.
            isAscendingCariKodu = !isAscendingCariKodu;
        }
        private async void CariAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingCariAdı == true)
            {
                listView.ItemsSource = CarilerModelListesi.OrderBy(x => x.CariAdı).ToList();
            }
            else
            {
                listView.ItemsSource = CarilerModelListesi.OrderByDescending(x => x.CariAdı).ToList();
            }
            isAscendingCariAdı = !isAscendingCariAdı;
        }
        private async void GrupKoduTapped(object sender, EventArgs e)
        {
            if (isAscendingGrupKodu == true)
            {
                listView.ItemsSource = CarilerModelListesi.OrderBy(x => x.GrupKodu).ToList();
            }
            else
            {
                listView.ItemsSource = CarilerModelListesi.OrderByDescending(x => x.GrupKodu).ToList();
            }
            isAscendingGrupKodu = !isAscendingGrupKodu;
        }
        private async void GrupAdıTapped(object sender, EventArgs e)
        {
            if (isAscendingGrupAdı == true)
            {
                listView.ItemsSource = CarilerModelListesi.OrderBy(x => x.GrupAdı).ToList();
            }
            else
            {
                listView.ItemsSource = CarilerModelListesi.OrderByDescending(x => x.GrupAdı).ToList();
            }
            isAscendingGrupAdı = !isAscendingGrupAdı;
        }
        private async void BakiyeTapped(object sender, EventArgs e)
        {
            if (isAscendingBakiye == true)
            {
                listView.ItemsSource = CarilerModelListesi.OrderBy(x => x.Bakiye).ToList();
            }
            else
            {
                listView.ItemsSource = CarilerModelListesi.OrderByDescending(x => x.Bakiye).ToList();
            }
            isAscendingBakiye = !isAscendingBakiye;
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Takes the first modal page as MasterDetail. The as cast yields null when that page
            // is another type or the modal stack is empty.
            DranoTor.MasterPage.MasterDetail ms2 = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as DranoTor.MasterPage.MasterDetail;

            List<string> deger = await ms2.HizliErisimGetir(_SAYFALAR);
            // Looks for this report's page key in the returned list. A match shows the filled
            // icon.
            var sonuc = deger.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_CariBakiyeRaporu.ToString()).FirstOrDefault();
            if (sonuc != null)
            {
                // ClassId holds the same filled or empty state as text, next to the image.
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // Colors only views that still have the default background, so a view keeps its
                // color when its cell appears again.
                if (cell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                        cell.View.BackgroundColor = Color.White;
                    else
                        cell.View.BackgroundColor = Color.Azure;
                }
            }
            // The flag flips even when the cell has no view, which keeps the count of appearances.
            isRowEven = !isRowEven;
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // Before the first fetch, ItemsSource is null and the full list is simply assigned.
            if (listView.ItemsSource != null)
            {
                // Lowercases both sides so the match ignores case. For example, the text "ab"
                // matches CariAdı "ABC Ltd" or CariKodu "xab01".
                if (searchBar != null && searchBar.Text != null && searchBar.Text != "")
                {
                    listView.ItemsSource = CarilerModelListesi.Where(
                        x => x.CariKodu.ToLower().Contains(searchBar.Text.ToLower()) ||
                        x.CariAdı.ToLower().Contains(searchBar.Text.ToLower())
                        ).ToList();
                }
                else
                {
                    // Empty search text restores the full list in its fetched order.
                    listView.ItemsSource = CarilerModelListesi;
                }
            }
            else
            {
                listView.ItemsSource = CarilerModelListesi;
            }
        }

        protected async override void OnAppearing()
        {
            // Kontrol is async void and not awaited, so the session check runs alongside the
            // settings load below.
            Kontrol();
            base.OnAppearing();
            List<Ayar> lst = await App.Database.VerileriGetirAsync();
            // Read again every time the page appears, so a group stored while another page was on
            // top shows up on return.
            EntryCariGrup.Text = lst.First().CariGrupAdi;
            CariGrupKodu = lst.First().CariGrupKodu;
        }

        async void Kontrol()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // When offline, only an alert is shown and the session check is skipped.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                try
                {
                    List<Ayar> liste = await App.Database.VerileriGetirAsync();
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // The URL is built from the decrypted host and port, with the stored login
                    // name and password as query parameters.
                    var uri2 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    string respons2 = await client.GetStringAsync(uri2);
                    KullaniciModel dt = JsonConvert.DeserializeObject<KullaniciModel>(respons2);

                    // When the decrypted host equals this one fixed address, the device-session
                    // comparison is skipped.
                    if(Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                    {
                        // An OnlineKod from the server that differs from the stored one means the
                        // account is in use elsewhere. The app shows an alert and ends its own
                        // process.
                        if (dt.OnlineKod != liste.First().OnlineKod)
                        {
                            await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                            Process.GetCurrentProcess().Kill();
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure ends here: network, JSON, or an empty settings table.
                    await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
                }

            }
        }


        async void Getir()
        {
            List<CarilerModel> CarilerModelListesi2 = new List<CarilerModel>();
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var uri2 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/RAPORCariBakiyeRaporu/?&CariGrupKodu=" + CariGrupKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                string respons2 = await client.GetStringAsync(uri2);
                // The field is replaced only after deserializing succeeds, so a failed fetch keeps
                // the previous rows.
                CarilerModelListesi2 = JsonConvert.DeserializeObject<List<CarilerModel>>(respons2);

                CarilerModelListesi = CarilerModelListesi2;
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
            // Runs after both success and failure, so after an error the list shows the previous
            // data, or an empty list before any fetch has succeeded.
            listView.ItemsSource = CarilerModelListesi;
        }
    }
}
