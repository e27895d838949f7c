/*
 * Shows a list of Cha records fetched from a server API and filtered by a depot ID kept in the
 * local settings database. The user can sort by column, filter by text, and open a record's detail
 * list. OnAppearing runs a session check through Kontrol and restores the selected depot from the
 * first settings row. The Getir button then downloads the records into ChaListesi. ChaListesi is
 * the shared source that the sorting, filtering and tap handlers all read, so replacing it changes
 * what each of them works on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using DranoTor.Modull;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlisRaporu : ContentPage
    {
        /// <summary>
        /// Holds the unfiltered result of the last successful Getir; the sort and filter handlers
        /// only ever assign derived lists to listView, so this list keeps the full data.
        /// </summary>
        public List<Cha> ChaListesi = new List<Cha>();
        /// <summary>
        /// Parity flag flipped on every cell appearance, so row colours follow the order cells
        /// appear in rather than item indexes.
        /// </summary>
        bool isRowEven;
        SearchBar searchBar;
        /// <summary>
        /// Null means no depot is selected; Getir sends depoID.GetValueOrDefault(), so a null ID
        /// goes to the server as 0.
        /// </summary>
        public int? depoID;

        public AlisRaporu()
        {
            InitializeComponent();
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            // The constructor passes an empty string, while the tap handler passes this page's
            // SAYFALAR value; either way the icon is then set from whether the returned list
            // contains this page's key.
            SetHizliErisim("");
        }

        private async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (await DisplayActionSheet("Detaylar", "Kapat", null, "Detay") == "Detay")
            {
                Cha Cha_Tiklanan = e.Item as Cha;
                // A record is located by its Seri and Sira pair together, and only its
                // ChaDetayListesi is handed to the detail page.
                var s = ChaListesi.Where(x => x.Seri == Cha_Tiklanan.Seri && x.Sira == Cha_Tiklanan.Sira).FirstOrDefault().ChaDetayListesi;
                await Navigation.PushAsync(new DranoTor.Rapor.Rapor.AlisRaporuDetay(s));
            }
        }

        private async void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // The depot is cleared in three places (field, entry text and the stored settings
            // row), so OnAppearing does not restore the old depot later.
            depoID = null;
            EntryDepo.Text = "";
            var gelenAyar = await App.Database.VerileriGetirAsync();
            // The first settings row is fetched again by its ID so that the instance passed to
            // KaydetAsync is the stored row with its cleared depot fields.
            var tabloAyar = await App.Database.IDileGetirAsync(gelenAyar.First().ID);
            tabloAyar.depoID = null;
            tabloAyar.depoAdi = "";
            await App.Database.KaydetAsync(tabloAyar);
        }
        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            // When this page shows again, OnAppearing re-reads depoAdi and depoID from the first
            // settings row.
            Navigation.PushAsync(new DranoTor.Depolar.Depos());
        }

        //Sorting
        #region
        private async void CariKoduTapped(object sender, EventArgs e)
        {
            // Each sort handler orders a fresh copy of the full ChaListesi, which drops any active
            // search filter, then flips its own flag; a true flag sorts ascending and leaves
            // false, so the next tap sorts descending.
            if (isAscendingCariKodu)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.CariKodu).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.CariKodu).ToList();
            }
            isAscendingCariKodu = !isAscendingCariKodu;
        }
        private async void CariAdiTapped(object sender, EventArgs e)
        {
            if (isAscendingCariAdi)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.CariAdi).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.CariAdi).ToList();
            }
            isAscendingCariAdi = !isAscendingCariAdi;
        }
        private async void MeblagTapped(object sender, EventArgs e)
        {
            if (isAscendingMeblag)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.Meblag).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.Meblag).ToList();
            }
            isAscendingMeblag = !isAscendingMeblag;
        }
        private async void SeriTapped(object sender, EventArgs e)
        {
            if (isAscendingSeri)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.Seri).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.Seri).ToList();
            }
            isAscendingSeri = !isAscendingSeri;
        }
        private async void SiraTapped(object sender, EventArgs e)
        {
            if (isAscendingSira)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.Sira).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.Sira).ToList();
            }
            isAscendingSira = !isAscendingSira;
        }
        private async void BelgeNoTapped(object sender, EventArgs e)
        {
            if (isAscendingBelgeNo)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.BelgeNo).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.BelgeNo).ToList();
            }
            isAscendingBelgeNo = !isAscendingBelgeNo;
        }
        private async void ParaBirimiTapped(object sender, EventArgs e)
        {
            if (isAscendingParaBirimi)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.ParaBirimi).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.ParaBirimi).ToList();
            }
            isAscendingParaBirimi = !isAscendingParaBirimi;
        }
        private async void KurTapped(object sender, EventArgs e)
        {
            if (isAscendingKur)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.Kur).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.Kur).ToList();
            }
            isAscendingKur = !isAscendingKur;
        }
        private async void TarihTapped(object sender, EventArgs e)
        {
            if (isAscendingTarih)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.Tarih).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.Tarih).ToList();
            }
            isAscendingTarih = !isAscendingTarih;
        }
        private async void VadeTarihiTapped(object sender, EventArgs e)
        {
            if (isAscendingVadeTarihi)
            {
                listView.ItemsSource = ChaListesi.OrderBy(x => x.VadeTarihi).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi.OrderByDescending(x => x.VadeTarihi).ToList();
            }
            isAscendingVadeTarihi = !isAscendingVadeTarihi;
        }
        #endregion
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(Enums.SAYFALAR.MOBIL_RAPOR_AlisRaporu.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The quick-access list is read through the MasterDetail page, taken as the first
            // entry of the application's modal stack.
            var masterDetail = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail;
            var result = await masterDetail.HizliErisimGetir(_SAYFALAR);
            // When the returned keys include this page's key, the icon shows the DOLU image;
            // otherwise it shows BOS, and ClassId records which state is shown.
            if (result.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_AlisRaporu.ToString()).FirstOrDefault() != null)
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
        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            Getir();
        }

        private void Cell_OnAppearing(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // A colour is assigned only while the view still has the default colour, so a view
                // that already has one keeps it.
                if (cell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                        cell.View.BackgroundColor = Color.White;
                    else
                        cell.View.BackgroundColor = Color.Azure;
                }
            }
            // The flag flips even when no colour was set, so alternation counts every appearance.
            isRowEven = !isRowEven;
        }
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // Filtering applies only once a list is shown and the text is non-empty; it matches
            // CariKodu or CariAdi case-insensitively, and empty or null text restores the full
            // ChaListesi.
            if (listView.ItemsSource != null && searchBar != null && searchBar.Text != null && searchBar.Text != "")
            {
                listView.ItemsSource = ChaListesi.Where(x => x.CariKodu.ToLower().Contains(searchBar.Text.ToLower()) || x.CariAdi.ToLower().Contains(searchBar.Text.ToLower())).ToList();
            }
            else
            {
                listView.ItemsSource = ChaListesi;
            }
        }

        protected override async void OnAppearing()
        {
            // Kontrol is async void and not awaited, so the session check runs alongside the
            // settings load below.
            Kontrol();
            base.OnAppearing();
            var gelenAyar = await App.Database.VerileriGetirAsync();
            EntryDepo.Text = gelenAyar.First().depoAdi;
            depoID = gelenAyar.First().depoID;
        }

        private async void Kontrol()
        {
            // Without a connection only an alert is shown and no server check is made.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            else
            try
            {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are decrypted from the first settings row, and the stored user
                // name and password go in the query string.
                var url = "http://" + Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var content = await client.GetStringAsync(url);
                var List = JsonConvert.DeserializeObject<KullaniciModel>(content);
                // When the host is not this fixed value and the server's OnlineKod differs from
                // the stored one, the user is warned and the process is ended.
                if (Modull.Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && List.OnlineKod != liste.First().OnlineKod)
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
        }
        private async void Getir()
        {
            try
            {
                var gelenAyar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The query covers ten years up to today, both dates in yyyyMMdd form; for example
                // tarih1 is today's date with the year reduced by ten.
                var url = "http://" + Modull.Sifrele.DBTdecrypt(gelenAyar.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(gelenAyar.First().Port) + "/api/EkoYeni/RAPORAlisRaporu/?&tarih1=" + DateTime.Now.AddYears(-10).ToString("yyyyMMdd") + "&tarih2=" + DateTime.Now.ToString("yyyyMMdd") + "&GirisDepoNo=" + depoID.GetValueOrDefault() + "&user=" + gelenAyar.First().login_kul_adi + "&sifre=" + gelenAyar.First().login_sifre;
                var content = await client.GetStringAsync(url);
                // ChaListesi is replaced only when download and deserialisation both succeed; on
                // failure the previous list remains.
                ChaListesi = JsonConvert.DeserializeObject<List<Cha>>(content);
            }
            catch (Exception)
            {
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.","TAMAM");
            }
            // Runs after the catch as well, so a failed fetch re-shows the previous list, and any
            // active filter or sort order is reset either way.
            listView.ItemsSource = ChaListesi;
        }
    }
}
