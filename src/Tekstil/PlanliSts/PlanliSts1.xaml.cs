/*
 * Loads a list of records from a web service, narrows it by the text in the EntryCari and
 * EntryDepo fields, and shows the matches as SprModell rows in Liste_Cariler. Listele reads
 * connection settings from the local database, calls the service and maps each matching record
 * into a row. Button handlers open pickers, clear the filters or close the page, and a text change
 * in either entry starts a new load. Tapping a row copies its fields into static fields and then
 * pushes PlanliSts2.
 */
using DranoTor.MasterPage;
using DranoTor.Modull;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Ortak;
using DranoTor.Depolar;
using Connectivity = Xamarin.Essentials.Connectivity;
using NetworkAccess = Xamarin.Essentials.NetworkAccess;


namespace DranoTor.Tekstil.PlanliSts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliSts1 : ContentPage
    {
        /// <summary>
        /// These five statics hold the tapped row's values, so any code can read them without a
        /// reference to this page instance; Liste_Cariler_ItemTapped overwrites them on each tap.
        /// </summary>
        public static string secilen_cari = "";
        public static string secilen_cari_kod = "";
        public static string depoo = "";
        public static string evrakSeri = "";
        public static string evrakNo = "";

        public PlanliSts1()
        {
            InitializeComponent();
            // Index 0 is the only picker choice for which Listele loads data; any other index
            // empties the list.
            PickerPlanlisatis.SelectedIndex = 0;
            eklenen.Clear();
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            BtnListele.Clicked += BtnListele_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            BtnCari.Clicked += BtnCari_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
             BtnIleri.Clicked += BtnIleri_Clicked;
            BtnCikis.Clicked += BtnCikis_Clicked;

            // Sets the quick-access icon when the page is built, passing an empty key instead of
            // this page's key.
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_TEKSTIL_PlanliSatis.ToString());
        }

        /// <summary>
        /// Asks the first modal page, cast to MasterDetail, for its quick-access entries and checks
        /// whether this page's key is among them. A match shows DOLU.png and sets ClassId to
        /// "DOLU"; otherwise it shows BOS.png with "BOS". If the first modal page is not a
        /// MasterDetail, the cast yields null and the call throws.
        /// </summary>
        public async void SetHizliErisim(string _SAYFALAR)
        {

            if ((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_TEKSTIL_PlanliSatis.ToString()).FirstOrDefault() != null)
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
        public string sayfa_adi = "PlanliSts1";


        public string gelen_sayfa_adi = "";

        public ArrayList giden_veriler = new ArrayList();
        public ArrayList eklenen = new ArrayList();
        /// <summary>
        /// Counter that identifies the newest Listele call; each call keeps its own number, and
        /// older calls stop when they see a higher value.
        /// </summary>
        private int listeleSurum = 0;
        private void BtnCikis_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PopAsync();
        }

        private void BtnListele_Clicked(object sender, EventArgs e)
        {
            Listele();
        }

        private async void Listele()
        {
            // Example: a change in EntryCari starts call 1, and a change in EntryDepo starts call
            // 2 before call 1's request returns. Call 1 then sees 1 != 2 and returns, so only call
            // 2 updates the list. The same check runs after every await.
            int surum = ++listeleSurum;
            var liste = await App.Database.VerileriGetirAsync();
            if (surum != listeleSurum) return;
            // Settings come from the first stored row; First throws if the settings table is
            // empty, before the loading indicator is started.
            var ip = liste.First().WebService;
            if (PickerPlanlisatis.SelectedIndex == 0)
            {

                indi.IsRunning = true;


                try
                {
                    if (Depos.depoId != null && Depos.depoId != "")
                    {
                        var aktif = Depos.depoId;
                    }

                    Liste_Cariler.ItemsSource = null;
                    HttpClient client3 = new HttpClient();
                    client3.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // The host and port are stored encrypted and decrypted with
                    // Sifrele.DBTdecrypt. The user name and password are sent as query parameters.
                    var siparisler_ = await client3.GetStringAsync(@"http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/AlinanSiparisListesiSayisi/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "" + "");                  

                    if (surum != listeleSurum) return;
                    // The service returns the count as a JSON string such as "42" with its quotes.
                    // The quotes become spaces, and int.Parse accepts the surrounding whitespace,
                    // giving 42. Text that is not a number throws and ends in the catch alert.
                    int toplam = int.Parse(siparisler_.ToString().Replace('"', ' '));
                    int yenisira = 0;
                    int sayac = 1;

                    // With i starting at 0 and stepping by 10 against a bound of 10, the body runs
                    // exactly once.
                    for (int i = 0; i < 10; i += 10)
                    {
                        var siparisler__ = await client3.GetStringAsync(@"http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/AlinanSiparisListesiGetir/?yenisira=" + 309 + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "" + "");
                        if (surum != listeleSurum) return;

                        var sipParse_ = JsonConvert.DeserializeObject<List<PlanliClass>>(siparisler__);

                        List<PlanliClass> tiks1 = new List<PlanliClass>();
                        // Both filters are set, so a record must contain both texts. Each check is
                        // case-insensitive: it upper-cases both sides and trims the entry text.
                        if (EntryCari.Text != "" & EntryCari.Text != null & EntryDepo.Text != "" & EntryDepo.Text != null)
                        {
                            tiks1 = sipParse_.Where(x => x.CariAdi.ToUpper().Contains(EntryCari.Text.Trim().ToUpper()) && x.DepoAdi.ToUpper().Contains(EntryDepo.Text.Trim().ToUpper())).Select(x => new PlanliClass
                            {
                                SiparisTarihi = x.SiparisTarihi,
                                EvrakSeri = x.EvrakSeri,
                                EvrakSira = x.EvrakSira,
                                FirmaAdi = x.FirmaAdi,
                                SiparisTutari = x.SiparisTutari,
                                MusteriKodu = x.MusteriKodu,
                                CariAdi = x.CariAdi,
                                DovizCinsi = x.DovizCinsi,
                                DovizKuru = x.DovizKuru,
                                OdemePlani = x.OdemePlani,
                                DepoAdi = x.DepoAdi,
                                DepoNumarasi = x.DepoNumarasi,
                                FirmaNo = x.FirmaNo
                            }).Distinct().ToList();
                        }
                        else if (EntryDepo.Text != "" & EntryDepo.Text != null)
                        {
                            // Only the warehouse filter is set, so records are matched on DepoAdi
                            // alone.
                            tiks1 = sipParse_.Where(x => x.DepoAdi.ToUpper().Contains(EntryDepo.Text.Trim().ToUpper())).Select(x => new PlanliClass
                            {
                                SiparisTarihi = x.SiparisTarihi,
                                EvrakSeri = x.EvrakSeri,
                                EvrakSira = x.EvrakSira,
                                FirmaAdi = x.FirmaAdi,
                                SiparisTutari = x.SiparisTutari,
                                MusteriKodu = x.MusteriKodu,
                                CariAdi = x.CariAdi,
                                DovizCinsi = x.DovizCinsi,
                                DovizKuru = x.DovizKuru,
                                OdemePlani = x.OdemePlani,
                                DepoAdi = x.DepoAdi,
                                DepoNumarasi = x.DepoNumarasi,
                                FirmaNo = x.FirmaNo,
                                

                            }).Distinct().ToList();

                        }
                        else if (EntryCari.Text != "" & EntryCari.Text != null)
                        {
                            // Only the customer filter is set. Here the record's CariAdi is also
                            // trimmed before the comparison.
                            tiks1 = sipParse_.Where(x => x.CariAdi.ToUpper().Trim().Contains(EntryCari.Text.Trim().ToUpper())).Select(x => new PlanliClass
                            {
                                SiparisTarihi = x.SiparisTarihi,
                                EvrakSeri = x.EvrakSeri,
                                EvrakSira = x.EvrakSira,
                                FirmaAdi = x.FirmaAdi,
                                SiparisTutari = x.SiparisTutari,
                                MusteriKodu = x.MusteriKodu,
                                CariAdi = x.CariAdi,
                                DovizCinsi = x.DovizCinsi,
                                DovizKuru = x.DovizKuru,
                                OdemePlani = x.OdemePlani,
                                DepoAdi = x.DepoAdi,
                                DepoNumarasi = x.DepoNumarasi,
                                FirmaNo = x.FirmaNo,

                            }).Distinct().ToList();
                        }

                        else if (EntryCari.Text == "" && EntryDepo.Text == "")
                        {
                           
                            // Both entries are empty strings, so every record is shown. If one
                            // entry is null and the other is empty, no branch matches and tiks1
                            // stays empty.
                            tiks1 = sipParse_.Select(x => new PlanliClass
                            {
                                SiparisTarihi = x.SiparisTarihi,
                                EvrakSeri = x.EvrakSeri,
                                EvrakSira = x.EvrakSira,
                                FirmaAdi = x.FirmaAdi,
                                SiparisTutari = x.SiparisTutari,
                                MusteriKodu = x.MusteriKodu,
                                CariAdi = x.CariAdi,
                                DovizCinsi = x.DovizCinsi,
                                DovizKuru = x.DovizKuru,
                                OdemePlani = x.OdemePlani,
                                DepoAdi = x.DepoAdi,
                                DepoNumarasi = x.DepoNumarasi,
                                FirmaNo = x.FirmaNo,
                              
                            }).Distinct().ToList();

                        }
                        yenisira += 10;

                        // The shared list is cleared just before it is refilled, so rows from an
                        // earlier load are never kept.
                        eklenen.Clear();
                        foreach (var x in tiks1)
                        {
                            SprModell a2 = new SprModell();
                            a2.EvrakSira = x.EvrakSira;
                            a2.CariKod = x.MusteriKodu;
                            a2.CariUnvan = x.CariAdi;
                            a2.EvrakSeri = x.EvrakSeri;
                            a2.DovizCinsi = x.DovizCinsi.ToString();
                            a2.DovizKuru = x.DovizKuru.ToString();
                            // An OdemePlani of 0 is shown as "Peşin"; any other value is shown as
                            // "Ödemeli".
                            a2.OdemePlani = (x.OdemePlani == 0) ? a2.OdemePlani = "Peşin" : a2.OdemePlani = "Ödemeli";
                            a2.DepoAdi = x.DepoAdi;
                            a2.DepoId = x.DepoNumarasi.ToString();
                            // The date goes through its string form and DateTime.Parse, which uses
                            // the current culture, and is shown in day.month.year form.
                            a2.Tarih = DateTime.Parse(x.SiparisTarihi.ToString()).ToString("dd.MM.yyyy");
                            a2.FirmaAdi = x.FirmaAdi;
                            a2.FirmaNo = x.FirmaNo.ToString();
                            a2.SiparisToplami = x.SiparisTutari.ToString();
                            // Rows are numbered from 1 in the order the filter returned them, and
                            // the numbering starts again on each load.
                            a2.EklemeID = sayac;
                            sayac++;
                            eklenen.Add(a2);
                        }


                    }



                    indi.IsRunning = false;
                    // The indicator stops and the list is bound only after the loop finishes; any
                    // exception from the requests, the parse or the mapping is shown as an alert
                    // instead.
                    Liste_Cariler.ItemsSource = eklenen;
                 }
                catch (Exception Exc)
                {
                    indi.IsRunning = false;
                    UserDialogs.Instance.Alert(Exc.Message);
                }
            }
            else
            {
                // For any picker choice other than 0, the list is emptied without a request.
                Liste_Cariler.ItemsSource = null;
            }

        }

        private void BtnIleri_Clicked(object sender, EventArgs e)
        {
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Fills both filters from the stored settings each time the page appears, using empty
            // text when a value is null; like the other settings reads, this throws if the table
            // is empty.
            var ayar = (await App.Database.VerileriGetirAsync()).First();
            EntryCari.Text = (ayar.CariAdi ?? "").ToString();
            EntryDepo.Text = (ayar.depoAdi ?? "").ToString();
        }



        private void PickerPlanlisatis_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each text change starts a new Listele call, and the version counter lets only the newest
        /// one update the list.
        /// </summary>
        private void EntryDepo_TextChanged(object sender, TextChangedEventArgs e)
        {
            Listele();
        }

        private void EntryCari_TextChanged(object sender, TextChangedEventArgs e)
        {
            Listele();
        }

        private void Liste_Cariler_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is expected to be an SprModell from eklenen; any other item makes
            // icerik null, and reading its fields then throws.
            var icerik = e.Item as SprModell;

            secilen_cari = icerik.CariUnvan;
            secilen_cari_kod = icerik.CariKod;
            depoo = icerik.DepoAdi;
            evrakSeri = icerik.EvrakSeri;
            evrakNo = icerik.EvrakSira.ToString();

            // The statics are set before the push, so they already hold this row's values when
            // PlanliSts2 is created.
            this.Navigation.PushAsync(new PlanliSts2());
        }

        private void BtnCari_Clicked(object sender, EventArgs e)
        { 
                // Passes the current customer text to the Cariler page.
                Navigation.PushAsync(new Cariler(EntryCari.Text));
        }

        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Depos());
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        /// <summary>
        /// Resets the picker to index 0 and empties both filters.
        /// </summary>
        private void Temizle()
        {
            PickerPlanlisatis.SelectedIndex = 0;
            EntryDepo.Text = "";
            EntryCari.Text = "";
        }
    }
}
