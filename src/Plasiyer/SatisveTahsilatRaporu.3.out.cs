/*
 * Shows a salesperson sales and collection report for a date range picked on the page. The Getir
 * button posts the range to the web service and, on success, binds the rows and caches the raw
 * JSON in SQLite. If the post fails or throws, it binds rows read back from that cache instead.
 * OrtamSecimi records which path ran: 0 for live data and 1 for the cache. Column sort taps work
 * only after a live load, and they ask the user for a direction through SiralamaPage. The search
 * text filters on salesperson code and name.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DranoTor.Models;
using DranoTor.Models.KesilenFatura;
using DranoTor.Resx;
using DranoTor.SelectionPages;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisveTahsilatRaporu : ContentPage
    {
        public SatisveTahsilatRaporu()
        {
            InitializeComponent();
            // The start picker opens two days before today; the end picker keeps its XAML default.
            BaslangıcTarih.Date = DateTime.Today.AddDays(-2);
        }

        private void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Navigation is posted to the main thread and goes through the Shell route
            // HizliErisimPage.
            Device.BeginInvokeOnMainThread(async () => await Shell.Current.GoToAsync("HizliErisimPage"));
        }

        /// <summary>
        /// Runs on every appearance, so icon sources and the button colour are reapplied each time
        /// the page comes back into view.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            PlasiyerKodu.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            PlasiyerAdı.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            KDVizahsilat.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            KDVizahsilat.Source = RenkGuncelleniyor.ButtonRenkGuncelle();

            SatıscekilenTutarvergi.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            Iademiktar.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            Iadetutarvergi.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            SatısMiktarı.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            Iadetutar.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            NetMiktar.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            Netcekilenvergi.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            Netcekilen.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            KDVizsiptal.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            SatıscekilenTutar.Source = RenkGuncelleniyor.ButtonRenkGuncelle();
            // The quick-access icon URL comes from the logged-in user's data and is adjusted by
            // FixUrl before use.
            HizliErisim.Source = Tools.ToolsWebService.FixUrl(App.veriler.UserPasswords.HizliErisim);

            // The first colour is used in the light theme and the second in the dark theme.
            BtnGetir.SetAppThemeColor(SfButton.BackgroundColorProperty, Color.FromRgb(19, 132, 145), Color.FromRgb(27, 188, 155));
        }
        /// <summary>
        /// Last loaded report rows; the filter and every sort read from this list, never from what
        /// listView shows.
        /// </summary>
        private ObservableCollection<Rapor_PlasiyerSatisTahsilat> Plasiyeravansexbankalist { get; set; } = new ObservableCollection<Rapor_PlasiyerSatisTahsilat>();



        /// <summary>
        /// Flow: build the URL and post the range, then on success deserialize, cache and mark the
        /// result live; on any failure fall back to the cache in finally. The list is bound once at
        /// the end, whichever path supplied the rows.
        /// </summary>
        private async void BtnGetir_Clicked(object sender, EventArgs e)
        {
            try
            {
                ConfigWebService();
                // The user name is trimmed and placed in the path. Only Search is filled in the
                // query; the paging and sort parameters are sent empty.
                string url = $"{ServiceUrl}{App.veriler.UserPasswords.Adi.Trim()}/Rapor_PlasiyerSatisTahsilat_BP_R?First=&Rows=&Search={Search}&Sort=";
                HttpClient client = new HttpClient();
                client.BaseAddress = new Uri(url);
                // Dates go in the JSON body as yyyyMMdd, so the fifth of March becomes the
                // four-digit year followed by 0305.
                var Parametre = new
                {
                    _baslangicTarihi = BaslangıcTarih.Date.ToString("yyyyMMdd"),
                    _bitisTarihi = BitisTarih.Date.ToString("yyyyMMdd"),
                };
                string jsonData = JsonConvert.SerializeObject(Parametre);

                StringContent content = new StringContent(jsonData, Encoding.UTF8, "application/json");
                client.DefaultRequestHeaders.Add("ApiKey", "YOUR_API_KEY");
                HttpResponseMessage response = await client.PostAsync(url, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = await response.Content.ReadAsStringAsync();
                    // The response must be a JSON array of report rows; a parse error here jumps
                    // to the catch and the cache fallback.
                    Plasiyeravansexbankalist = new ObservableCollection<Rapor_PlasiyerSatisTahsilat>(JsonConvert.DeserializeObject<Rapor_PlasiyerSatisTahsilat[]>(result).ToList());
                    // The raw JSON is stored with the proc name, type 1 and the date range, so a
                    // later offline load can look it up by those keys.
                    RemoteConfig remoteConfig = new RemoteConfig();
                    remoteConfig.Proc = "Rapor_PlasiyerSatisTahsilat_BP_R";
                    remoteConfig.Webservis_Time = DateTime.Now;
                    remoteConfig.Icerik = result.ToString();
                    remoteConfig.Tip = 1;
                    remoteConfig.BaslangicTarihi = BaslangıcTarih.Date;
                    remoteConfig.BitisTarihi = BitisTarih.Date;
                    await App.conSQlite.RemoteConfig_AddUpdate_SQLite(remoteConfig);
                    // 0 marks the rows as live, which unlocks the column sort handlers.
                    OrtamSecimi = 0;
                }
                else
                {
                    OrtamSecimi = 1;
                }
            }
            catch (Exception)
            {
                // Network, HTTP or parse failures all end here and trigger the cache lookup in
                // finally.
                OrtamSecimi = 1;
            }
            finally
            {
                if (OrtamSecimi == 1)
                {
                    // Looks up a cached record by proc name, type 1 and the current picker dates.
                    // If none is found, the list keeps whatever it held before this click.
                    RemoteConfig remoteConfig = await App.conSQlite.RemoteConfig_SelectProc_SQLite("sp_Rapor_PlasiyerSatisTahsilat_BP_R", 1, BaslangıcTarih.Date, BitisTarih.Date);
                    if (remoteConfig != null)
                    {
                        Plasiyeravansexbankalist = new ObservableCollection<Rapor_PlasiyerSatisTahsilat>(JsonConvert.DeserializeObject<Rapor_PlasiyerSatisTahsilat[]>(remoteConfig.Icerik).ToList());
                    }
                }
            }

            // Reached on both paths, so the list shows either the fresh rows, the cached rows or
            // the unchanged previous rows.
            listView.ItemsSource = Plasiyeravansexbankalist;
        }


        /// <summary>
        /// Filtering reads Search rather than the event's new text. An empty Search restores the
        /// full list, and when no rows are loaded the list is left alone.
        /// </summary>
        protected void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            ObservableCollection<Rapor_PlasiyerSatisTahsilat> arananlar = new ObservableCollection<Rapor_PlasiyerSatisTahsilat>();
            if (Search == "")
            {
                listView.ItemsSource = Plasiyeravansexbankalist;
            }
            else if (Plasiyeravansexbankalist.Count > 0)
            {
                // Both sides pass through TurkceKarakterDuzelt and then ToUpper, so the match
                // ignores case and whatever character differences that helper evens out. A row
                // matches when its code or its name contains the text.
                arananlar = new ObservableCollection<Rapor_PlasiyerSatisTahsilat>(Plasiyeravansexbankalist.Where(i => i.PlasiyerKodu.ToString().TurkceKarakterDuzelt().ToUpper().Contains(Search.ToString().TurkceKarakterDuzelt().ToUpper())
                || i.PlasiyerAdı.ToString().TurkceKarakterDuzelt().ToUpper().Contains(Search.ToString().TurkceKarakterDuzelt().ToUpper())).ToList());

                listView.ItemsSource = arananlar;
            }
        }

        public async void PlasiyerKoduTapped(object sender, EventArgs e)
        {
            // After a cache fallback OrtamSecimi is 1, so every sort tap below does nothing until
            // a live load succeeds.
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("PlasiyerKodu", "string");
            }
        }
        public async void PlasiyerAdıTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("PlasiyerAdı", "string");
            }
        }
        public async void SatışMiktarıTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatısMiktarı", "string");
            }
        }
        public async void SatışTutarıTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatışTutarı", "string");
            }
        }
        public async void SatışTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatışTutarıVergili", "string");
            }
        }

        public async void SatışIadeMiktarıTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatışIadeMiktarı", "string");
            }
        }

        public async void SatışIadeTutarıTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatışIadeTutarı", "string");
            }
        }

        public async void SatışIadeTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatışIadeTutarıVergili", "string");
            }
        }

        public async void SatışNetMiktarıTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatışNetMiktarı", "string");
            }
        }

        public async void SatışNetTutarıTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatışNetTutarı", "string");
            }
        }

        public async void SatışNetTutarıVergiliTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("SatışNetTutarıVergili", "string");
            }
        }

        public async void TahsilatTutarTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("TahsilatTutarı", "string");
            }
        }

        public async void DevredenAlacakTapped(object sender, EventArgs e)
        {
            if (OrtamSecimi == 0)
            {
                await SiralamaPageGosterme("DevredenAlacak", "string");
            }
        }

        /// <summary>
        /// Asks the user for a direction and sorts the full loaded list, so any active text filter
        /// is dropped from the view. An empty field name does nothing.
        /// </summary>
        public async Task SiralamaPageGosterme(string siralamaYapilacakAlanAdi, string siralamaYapilacakAlanTipi)
        {
            if (siralamaYapilacakAlanAdi != "")
            {
                string secilenSiralamaTipi = await SiralamaPage.OpenAsyn("Sıralama Tipi", "Lütfen sıralama tipini seçiniz?", "tr", "");
                // Kapat or an empty answer cancels. Yukarı means ascending, and any other answer
                // means descending.
                if (secilenSiralamaTipi != "Kapat" && secilenSiralamaTipi != "")
                {
                    string siralama = secilenSiralamaTipi == "Yukarı" ? "asc" : "desc";
                    // Every caller shown passes "string", so the reflection branch below is the
                    // one that runs.
                    if (siralamaYapilacakAlanTipi.Contains("System.Int32"))
                        listView.ItemsSource = Plasiyeravansexbankalist.OrderBy(siralamaYapilacakAlanAdi + " " + siralama).ToList();
                    else
                    {
                        // The property is read by reflection and compared as corrected text, so
                        // numbers sort as strings: 100 comes before 20 when ascending. The name
                        // must match a public property exactly, otherwise GetProperty returns null
                        // and the sort throws.
                        if (siralama == "asc")
                            listView.ItemsSource = Plasiyeravansexbankalist.OrderBy(o => o.GetType().GetProperty(siralamaYapilacakAlanAdi).GetValue(o).ToString().TurkceKarakterDuzelt()).ToList();
                        else
                            listView.ItemsSource = Plasiyeravansexbankalist.OrderByDescending(o => o.GetType().GetProperty(siralamaYapilacakAlanAdi).GetValue(o).ToString().TurkceKarakterDuzelt()).ToList();
                    }
                }
            }
        }

    }
}
