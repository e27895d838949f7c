/*
 * Shows orders for a chosen date range, filtered by a stock and an account code kept in the first
 * saved settings row of App.Database. The date pickers and the Tarih methods keep trh1 and trh2 as
 * yyyy-MM-dd strings. SiparisGetir sends those strings, the stored codes and the login to an HTTP
 * endpoint, and binds the JSON result to the list view. The clear button blanks the stored codes
 * and names. The account and stock buttons open their pages, and the quick-access icon mirrors
 * whether this page is registered for quick access.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DranoTor.Siparisler
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Siparis1 : ContentPage
    {
        /// <summary>
        /// Alternates with each cell that appears, so the stripes follow the order in which cells
        /// appear, not the item index.
        /// </summary>
        bool isRowEven = false;
        /// <summary>
        /// Start and end of the range as yyyy-MM-dd, which is the order the query string is built
        /// with.
        /// </summary>
        public string trh1 = "";
        public string trh2= "";

        public Siparis1()
        {
           
             InitializeComponent();
             BtnCari.Clicked += BtnCari_Clicked;
             BtnGetir.Clicked += BtnGetir_Clicked;
             BtnStok.Clicked += BtnStok_Clicked;
             BtnTemizle.Clicked += BtnTemizle_Clicked;
             SetHizliErisim("");
        }




        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            this.SetHizliErisim(Enums.SAYFALAR.MOBIL_RAPOR_Siparisler.ToString());
        }
        public async void SetHizliErisim (string _SAYFALAR)
        {

            // Takes the first modal page as MasterDetail, asks it for the quick-access list and
            // looks for this page's key in that list; a match gives the filled icon.
            string DolBosDurum =(await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_Siparisler.ToString()).FirstOrDefault();
            if (DolBosDurum != null)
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

        void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // Not awaited, so the entries are blanked at once, even if saving the settings row has
            // not finished.
            VeritabaniTemizle();
            EntryCari.Text =   "";
            EntryStok.Text = "";
        }

        void BtnStok_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Ortak.Stoklar("",""));
        }

        void BtnGetir_Clicked(object sender, EventArgs e)
        {
            SiparisGetir();
        }

        void BtnCari_Clicked(object sender, EventArgs e)
        {
            
            Navigation.PushAsync(new Cariler(""));
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including the return from the account or stock page, so
            // both dates go back to today each time.
            Tarih1();
            Tarih2();
            // Every First() call here needs at least one settings row; an empty table throws.
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            EntryStok.Text = ayarlar.First().StokAdi ?? "";
            EntryCari.Text = ayarlar.First().CariAdi ?? "";

        }

        async void SiparisGetir()
        {
            try
            {
                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();



                string StokKodu = "";
                string CariKodu = "";

                StokKodu = ayarlar.First().StokKodu ?? "";
                CariKodu = ayarlar.First().CariKodu ?? "";

                // Clears the old rows before the request, so a failed request leaves the list
                // empty.
                liste_stokayrintisi.ItemsSource = null;
                UserDialogs.Instance.ShowLoading("Sipariş Bilgileri Getiriliyor...", Acr.UserDialogs.MaskType.Clear);

                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Host and port are stored encoded and passed through DBTdecrypt; codes and
                // credentials are escaped for the query string.
                var url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/SiparisAyrintisi/?tarih1=" + trh1 + "&tarih2=" + trh2 + "&stokkodu=" + Uri.EscapeDataString(StokKodu) + "&carikodu=" + Uri.EscapeDataString(CariKodu) + "&user=" + Uri.EscapeDataString(ayarlar.First().login_kul_adi ?? "") + "&sifre=" + Uri.EscapeDataString(ayarlar.First().login_sifre ?? "") ;

                var content = await httpClient.GetStringAsync(url);

                List<VeriModel> List = JsonConvert.DeserializeObject<List<VeriModel>>(content);

                List<VeriModel> DGS = new List<VeriModel>();

                foreach (var item in List)
                {
                    DGS.Add(item);
                }

                UserDialogs.Instance.HideLoading();

                liste_stokayrintisi.ItemsSource = DGS;
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        private void Tarih1()
        {
            // The pickers allow dates up to tomorrow.
            DateTime tarihler = DateTime.Now.AddDays(1);
            PickerTarihilk.MinimumDate = Convert.ToDateTime("2017-01-01");
            PickerTarihilk.MaximumDate = Convert.ToDateTime(tarihler);
            PickerTarihilk.Date = DateTime.Now;
            PickerTarihilk.Format = "dd/MM/yyyy";
            // Split(' ')[0] keeps only the date part of the short date string.
            var date = DateTime.Now.ToShortDateString().Split(' ')[0];
            string bd = "";
            if (date.Contains("/"))
            {
                // For cultures that print '/', the string is not parsed; today is formatted
                // directly with the invariant culture.
                bd = date.ToString().Replace("/", "-"); bd.Split('-'); trh1 = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                return;
            }
            // Otherwise the short date is taken as day.month.year, and its parts are reversed into
            // year-month-day.
            bd = date.ToString().Replace(".", "-");
            var spl2 = bd.Split('-');
            trh1 = spl2[2] + "-" + spl2[1] + "-" + spl2[0];
        }

        private void Tarih2()
        {
            DateTime tarihler = DateTime.Now.AddDays(1);
            PickerTarihSon.MinimumDate = Convert.ToDateTime("2017-01-01");
            PickerTarihSon.MaximumDate = Convert.ToDateTime(tarihler);
            PickerTarihSon.Date = DateTime.Now;
            PickerTarihSon.Format = "dd/MM/yyyy";

            var date = DateTime.Now.ToShortDateString().Split(' ')[0];
            string bd = "";
            if (date.Contains("/"))
            {
                bd = date.ToString().Replace("/", "-"); bd.Split('-'); trh2 = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                return;
            }
            bd = date.ToString().Replace(".", "-");
            var spl2 = bd.Split('-');
            trh2 = spl2[2] + "-" + spl2[1] + "-" + spl2[0];
        }

        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            var tt = e.NewDate.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            // The fixed format has 19 characters, so dropping the last 9 (" HH:mm:ss") leaves
            // "dd-MM-yyyy", which splits into day, month and year.
            var tarih = tt.Substring(0, tt.Length - 9).Split('.', '/', '-');
            trh1 = tarih[2] + "-" + tarih[1] + "-" + tarih[0];
        }
        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            var tt = e.NewDate.ToString("dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            var tarih = tt.Substring(0, tt.Length - 9).Split('.', '/', '-');
            trh2 = tarih[2] + "-" + tarih[1] + "-" + tarih[0];
        }

        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;
            if (cell.View != null)
            {
                // Colors only cells whose background is still the default, so a cell that appears
                // again keeps its first color.
                if (cell.View.BackgroundColor == default(Color))
                {
                    if (isRowEven)
                    {
                        cell.View.BackgroundColor = Color.White;
                    }
                    else
                    {
                        cell.View.BackgroundColor = Color.Azure;
                    }
                }
            }

            // Flips even when the cell has no view, keeping the alternation in step.
            isRowEven = !isRowEven;
        }


        async void VeritabaniTemizle()
        {
            List<Ayar> Ayarlar = await App.Database.VerileriGetirAsync();

            // Loads the row again by the ID of the first row, so the update is saved against that
            // row's ID.
            Ayar a = await App.Database.IDileGetirAsync(Ayarlar.First().ID);
            a.CariAdi = "";
            a.CariKodu = "";

            a.StokAdi = "";
            a.StokKodu = "";
            await App.Database.KaydetAsync(a);
        }


    }



}
