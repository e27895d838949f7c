/*
 * Prepares the header of a purchase-return document before the page moves on to SatinIade2. Each
 * time the page appears, Kontrol checks connectivity and whether the session is still valid.
 * Tarih1 fills the date once. Gelen_Degerler stores the picker choice in the local settings row,
 * asks the server for the next document number of the terminal series, and refills the account,
 * depot, personnel and SorM entries from that row. OnAppearing does not wait for either async
 * method, so their results arrive after it returns, in no fixed order. Btnileri packs the header
 * into the static sayfa_bilgileri, checks the required fields and pushes SatinIade2.
 */
using DranoTor.Enums;
using DranoTor.MasterPage;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.Iade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SatinIade1 : ContentPage
    {
        /// <summary>
        /// sayfa_bilgileri is static, so the header that Btnileri places in it stays reachable
        /// after this page instance is gone.
        /// </summary>
        public static int depoNo = -1; public static System.Collections.ArrayList sayfa_bilgileri = new System.Collections.ArrayList();
        /// <summary>
        /// tarihh holds the chosen date as yyyy-MM-dd; OnAppearing calls Tarih1 only while it is
        /// empty, so a date picked before opening a lookup page survives the return.
        /// </summary>
        public static bool irsaliyemi; public string tarihh = ""; public string sayfa_Adi = "SatinIade1";
        /// <summary>
        /// terminal_serisi is loaded in Gelen_Degerler and becomes the document series in both the
        /// number request and the header built by Btnileri.
        /// </summary>
        public string gelen_sayfa_adi = ""; public string terminal_serisi = "";
     
        public SatinIade1(string ad)
        {
            InitializeComponent();
            gelen_sayfa_adi = ad;
            // Index 0 makes Gelen_Degerler store Irsaliyemi as "true" and request evrakTip 13; any
            // other index stores "false" and requests 3.
            PckrPlansizsatis.SelectedIndex = 0;
            EntryDepo.Text = "Merkez Depo";
            BtnListele.Clicked += BtnListele_Clicked;
            BtnListele2.Clicked += BtnListele_Clicked2;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btnileri.Clicked += Btnileri_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            Btnpersonel.Clicked += Btnpersonel_Clicked;
            BtnSorM.Clicked += BtnSorM_Clicked;
            BtnCikis.Clicked += BtnCikis_Clicked;
            // An empty page name only reads the current quick-access list, so the icon shows this
            // page's state when the page opens.
            SetHizliErisim("");
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // Passes this page's name to HizliErisimGetir, then redraws the icon from whatever
            // list comes back.
            SetHizliErisim(SAYFALAR.MOBIL_SATINALMA_Iade.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            var Op = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var HizliErisim_ = await Op.HizliErisimGetir(_SAYFALAR);
            // ClassId mirrors the image, DOLU when the returned list contains this page's name and
            // BOS otherwise, so the state can be read without comparing image sources.
            if (HizliErisim_.Where(x => x == SAYFALAR.MOBIL_SATINALMA_Iade.ToString()).FirstOrDefault() != null)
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

        public async Task BackButtonPressed()
        {
            // Only the EVET answer pops to the root page; HAYIR leaves the page as it is.
            if (await DisplayAlert("UYARI", "Çıkış Yapmak İstiyor musunuz!", "EVET", "HAYIR"))
            {
                await Navigation.PopToRootAsync();
            }
        }

        private async void BtnCikis_Clicked(object sender, EventArgs e)
        {
            await BackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Kontrol and Gelen_Degerler are async void and run side by side without being
            // awaited.
            Kontrol();
            if (tarihh == "")
            {
                Tarih1();
            }
            Gelen_Degerler();
        }

        async void Gelen_Degerler()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            // A null TerminalSeri becomes an empty series rather than null in the URL.
            terminal_serisi = liste.First().TerminalSeri ?? "";
            try
            {
                // Index 0 keeps these defaults. For example, index 1 sets Irsaliyemi to "false"
                // and sends evrakTip=3.
                string TIP = "0"; string CINS = "0"; string EVRAKTIP = "13";
                List<Ayar> ayar__ = await App.Database.VerileriGetirAsync();
                // Reloads the first settings row by its ID, changes it and saves it, so the picker
                // choice persists in local storage.
                Ayar vt = await App.Database.IDileGetirAsync(ayar__.First().ID);
                if (PckrPlansizsatis.SelectedIndex == 0)
                {
                    vt.Irsaliyemi = "true";
                }
                else
                {
                    vt.Irsaliyemi = "false";
                    TIP = "0"; CINS = "0"; EVRAKTIP = "3";
                }
                await App.Database.KaydetAsync(vt);

                EntryEvrakSeri.Text = terminal_serisi;



                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port come decrypted from the settings, evraknoSira is sent empty, and
                // the credentials are escaped so characters such as & or = cannot split the query.
                string url_ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + @"/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + TIP + "&cins=" + CINS + "&evrakTip=" + EVRAKTIP + "&evraknoSeri=" + EntryEvrakSeri.Text + "&evraknoSira=" + "" + "&user=" + Uri.EscapeDataString(liste.First().login_kul_adi ?? "") + @"&sifre=" + Uri.EscapeDataString(liste.First().login_sifre ?? "");
                var uri_ = await client.GetStringAsync(url_);
                // The reply arrives as a quoted JSON string; each quote becomes a space, so "42"
                // shows as " 42 ", which int.TryParse in Btnileri still reads as 42 because it
                // allows surrounding white space.
                string ad = uri_.ToString().Replace('"', ' ');
                EntryNo.Text = ad;




                // Errors while filling these entries are swallowed, so a fetched document number
                // is not lost to them.
                try
                {
                    EntrySorM.Text = liste.First().SorM_Adi;
                    EntryPersonel.Text = liste.First().Personel_Adi;
                    // These entries are overwritten from the stored settings row on every
                    // appearance, not taken from the lookup pages directly.
                    EntryDepo.Text = liste.First().depoAdi;
                    EntryCariKodu.Text = liste.First().CariKodu;
                    EntryCariAdi.Text = liste.First().CariAdi;
                }
                catch
                {

                }
            }
            catch (Exception x)
            {
                // A failed settings save or a failed number request ends here, leaving EntryNo as
                // it was.
                await DisplayAlert("UYARI", x.Message, "TAMAM");
            }
        }

        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                // While offline the session check is skipped entirely.
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
              try
              {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient(); client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url_ = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + @"/api/EkoYeni/YetkiKisimVeritabani3/?user=" + Uri.EscapeDataString(liste.First().login_kul_adi ?? "") + @"&sifre=" + Uri.EscapeDataString(liste.First().login_sifre ?? "");
                var response10 = await client.GetStringAsync(url_);
                var urun_ = JsonConvert.DeserializeObject<KullaniciModel>(response10);
                // For one specific decrypted host the OnlineKod comparison is skipped; otherwise a
                // server code that differs from the stored one ends the process after the alert is
                // dismissed.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    if (urun_.OnlineKod != liste.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        Process.GetCurrentProcess().Kill();
                    }
                }
              }
              catch (Exception x)
              {
                await DisplayAlert("UYARI", x.Message, "TAMAM");
              }
            }
        }

        private void Tarih1()
        {
            // The picker allows dates from the fixed minimum up to twenty days after today.
            DateTime minDate = DateTime.Now.AddDays(20);
            PckrTarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            PckrTarih.MaximumDate = Convert.ToDateTime(minDate);
            PckrTarih.Date = DateTime.Now;
            PckrTarih.Format = "dd/MM/yyyy";

            var s = DateTime.Now.ToShortDateString().Split(' ')[0];
            string donustur = "";

            // With slashes tarihh comes straight from an invariant yyyy-MM-dd format; with dots
            // the day.month.year parts are split and reversed into year-month-day.
            if (s.Contains("/"))
            {
                donustur = s.ToString().Replace('/', '-');
                string[] bol = donustur.Split('-');
                tarihh = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                donustur = s.ToString().Replace('.', '-');
                string[] bol = donustur.Split('-');
                tarihh = bol[2] + "-" + bol[1] + "-" + bol[0];
            }
        }

        private void BtnSorM_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            // The current SorM text goes to the lookup page; clearing gelen_sayfa_adi marks that
            // the page is now reached from a lookup return.
            Navigation.PushAsync(new Depolar.SorM(EntrySorM.Text));
        }

        private void Btnpersonel_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depolar.Personeller());
        }

        private void BtnDepo_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Depolar.Depos());
        }

        private async void Btnileri_Clicked(object sender, EventArgs e)
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var sayfa_bilgisi = new Modull.SprModell();
            sayfa_bilgisi.CariKod = liste.First().CariKodu;
            sayfa_bilgisi.EvrakSeri = terminal_serisi;
            // The number must parse as an integer before anything else is checked; if it does not,
            // the page stays.
            if (!int.TryParse(EntryNo.Text, out int evrakSira))
            {
                await DisplayAlert("UYARI", "Evrak No Alınamadı!", "TAMAM"); return;
            }
            sayfa_bilgisi.EvrakSira = evrakSira;
            sayfa_bilgisi.OdemePlani = EntryOP.Text ?? "";
            sayfa_bilgisi.BelgeNo = EntryBelge.Text;
            sayfa_bilgisi.Tarih = tarihh;
            // Clearing first keeps exactly one header in the list. The list is filled before the
            // account and depot checks, so a failed check still leaves the new header in it.
            sayfa_bilgileri.Clear();
            sayfa_bilgileri.Add(sayfa_bilgisi);

            if (string.IsNullOrEmpty(EntryCariKodu.Text))
            {
                await DisplayAlert("UYARI", "Cari Bilgisi Boş Geçilemez!", "TAMAM"); return;
            }
            else if (EntryDepo.Text == "" || EntryDepo.Text == null)
            {
                await DisplayAlert("UYARI", "Depo Seçiniz", "TAMAM"); return;
            }
            else
            {
                await Navigation.PushAsync(new Iade.SatinIade2(sayfa_Adi));
            }
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            PckrPlansizsatis.SelectedIndex = 0;
            // EntryNo, EntryOP and tarihh are not reset here.
            EntryBelge.Text = ""; EntryDepo.Text = ""; EntrySorM.Text = "";
            EntryPersonel.Text = ""; EntryCariAdi.Text = ""; EntryCariKodu.Text = "";
        }

        private void BtnListele_Clicked(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            // Both account lookups open Cariler, one with the account code as its argument and one
            // with the account name.
            Navigation.PushAsync(new Cariler(EntryCariKodu.Text));
        }

        private void BtnListele_Clicked2(object sender, EventArgs e)
        {
            gelen_sayfa_adi = "";
            Navigation.PushAsync(new Cariler(EntryCariAdi.Text));
        }

        private void PckrTarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            // The invariant pattern yields 19 characters; dropping the last 9 (" HH:mm:ss") leaves
            // dd-MM-yyyy, which is reversed into the same yyyy-MM-dd form that Tarih1 produces.
            string s = e.NewDate.ToString("dd-MM-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture).Replace('.', '-'); string a = s.Substring(0, s.Length - 9);
            string[] bol = a.Split('-');
            tarihh = bol[2] + "-" + bol[1] + "-" + bol[0];
        }

        private void PckrPlansizsatis_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new choice saves the new Irsaliyemi value and asks for the next number under the
            // matching evrakTip.
            Gelen_Degerler();
        }
    }
}
