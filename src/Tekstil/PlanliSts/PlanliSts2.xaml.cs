/*
 * Collects the header of a sales document (series, number, date, current account, depot,
 * responsible centre, staff) and passes it on to the next step. When the page appears, it fills
 * the fields. It reads values left by PlanliSts1 and the stored user record, and asks a web API
 * for the next document number. The forward button asks the API whether that number is already
 * used. It then builds an SprModell, saves the invoice/waybill choice and account code to the
 * local user settings, and places the model in PlanliSatis2.sayfa_bilgileri before opening
 * PlanliSts3.
 */
using DranoTor.Depolar;
using DranoTor.Modull;
using Syncfusion.SfDataGrid.XForms.Exporting;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Tekstil.PlanliSts
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlanliSts2 : ContentPage
	{
        public static int depoNo = -1;

        public static System.Collections.ArrayList sayfa_bilgileri = new System.Collections.ArrayList();
        /// <summary>
        /// tarihh holds the chosen date as a year-month-day string. Tarih1 and
        /// PckrTarih_DateSelected set it, and Btnileri_Clicked parses it back with DateTime.Parse.
        /// </summary>
        public string tarihh = "", depoID = "";
        public string sayfa_Adi = "PlanliSts2";
        public string gelen_sayfa_adi = "";
        /// <summary>
        /// True when the picker is on index 0. It is stored in the user settings as the text "true"
        /// or "false".
        /// </summary>
        public static bool irsaliyemi;
        public int secili_olan;
        SprModell ekle = new SprModell();
        /// <summary>
        /// The picker starts at index 0, so the first number lookup uses the index-0 parameters.
        /// </summary>
        public PlanliSts2 ()
		{
			InitializeComponent ();
            PckrPlansizsatis.SelectedIndex = 0;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btnileri.Clicked += Btnileri_Clicked;
            BtnDepo.Clicked += BtnDepo_Clicked;
            Btnpersonel.Clicked += Btnpersonel_Clicked;
            BtnSorM.Clicked += BtnSorM_Clicked;
        }
        /// <summary>
        /// Runs each time the page is shown, including on return from the SorM, Personeller or
        /// Depos pages. Each time, the entries are refilled, a new number is requested and the date
        /// is reset to today.
        /// </summary>
        protected override void OnAppearing()
        {
            Gelen_Degerler();
            Tarih1();
        }
        /// <summary>
        /// The database read and First() sit outside the try, so only failures from the API call
        /// onward are shown as an alert.
        /// </summary>
        private async void Gelen_Degerler()
        {
            var users = await App.Database.VerileriGetirAsync();
            var kullanici = users.First().WebService;
            try
            {
                string tip = "1", cins = "0", evrak = "1";
                // Index 0 asks for the last number with evrakTip 1. Any other index uses evrakTip
                // 4. tip and cins stay 1 and 0 in both cases.
                if (PckrPlansizsatis.SelectedIndex == 0)
                { irsaliyemi = true; }
                else { irsaliyemi = false; tip = "1"; cins = "0"; evrak = "4"; }
                EntryEvrakSeri.Text = "DBTW";
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are decrypted from the stored user record, and the login name and
                // password travel as query parameters.
                string url = "http://" + Sifrele.DBTdecrypt(users.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(users.First().Port) + "/api/EkoYeni/StokHareketleriSonEvrakNo/?tip=" + tip + "&cins=" + cins + "&evrakTip=" + evrak + "&evraknoSeri=DBTW&evraknoSira=&user=" + users.First().login_kul_adi + "&sifre=" + users.First().login_sifre;
                var response = await client.GetStringAsync(url);
                // Quote characters become spaces and are not trimmed here. The later int.TryParse
                // still accepts the value, because the default integer style allows surrounding
                // white space.
                string yarrak = response.ToString().Replace('"', ' ');
                EntryNo.Text = yarrak;
                EntryCariKodu.Text = PlanliSts1.secilen_cari_kod == null ? "" : PlanliSts1.secilen_cari_kod;
                EntryCariAdi.Text = PlanliSts1.secilen_cari == null ? "" : PlanliSts1.secilen_cari;
                // A null or empty depot from PlanliSts1 is shown as "Merkez Depo".
                EntryDepo.Text = ((PlanliSts1.depoo == null || PlanliSts1.depoo == "")) ? "Merkez Depo" : PlanliSts1.depoo;
                EntrySorM.Text = users.First().SorM_Adi ?? "";
                EntryPersonel.Text = users.First().Personel_Adi ?? "";
                EntryOP.Text = "0";
            }
            catch (Exception yarrak)
            {
                await DisplayAlert("UYARI", yarrak.Message, "TAMAM");
            }
        }
        void BtnSorM_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DranoTor.Depolar.SorM(EntrySorM.Text));

        }
        void Btnpersonel_Clicked(object sender, EventArgs e) { Navigation.PushAsync(new DranoTor.Depolar.Personeller()); }
        void BtnDepo_Clicked(object sender, EventArgs e) { Navigation.PushAsync(new DranoTor.Depolar.Depos()); }
        /// <summary>
        /// The duplicate check must answer something other than "1" before the model is built, the
        /// settings are saved and the next page opens. Any exception stops the flow after an alert.
        /// </summary>
        async void Btnileri_Clicked(object sender, EventArgs e)
        {
            var users = await App.Database.VerileriGetirAsync();
            var kullanici = users.First().WebService;
            try
            {
            if (PckrPlansizsatis.SelectedIndex == 0)
            {
                string tip = "1", cins = "0", evrak = "1";
                var client1 = new HttpClient()
                {
                    DefaultRequestHeaders =
                    {
                         { "User-Agent", "Mozilla" }
                   }
                };
                string url1 = "http://" + Sifrele.DBTdecrypt(users.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(users.First().Port) + "/api/EkoYeni/StokHareketleriYapilirmi/?tip=" + tip + "&cins=" + cins + "&evrakTip=" + evrak + "&evraknoSeri=DBTW&evrakNosira=" + (EntryNo.Text) + "&user=" + users.First().login_kul_adi + "&sifre=" + users.First().login_sifre;
                var response1 = await client1.GetStringAsync(url1);
                string yarrak2 = response1.ToString().Replace('"', ' ').Trim();
                // After the quotes are removed and the text is trimmed, a reply of exactly "1"
                // means a record with this series and number exists.
                if (yarrak2 == "1")
                {
                    await DisplayAlert("UYARI", "Bu evrak numarasına ait kayıt vardır. Başka evrak numarası giriniz.", "TAMAM"); return;
                }
            }
           else
            {
                // For the other picker index, existence is checked on the current-account
                // movements endpoint, with tip 0, cins 6 and evrakTip 63.
                string tip = "0", cins = "6", evrak = "63";
               
                var client1 = new HttpClient()
                {
                    DefaultRequestHeaders =
                    {
                         { "User-Agent", "Mozilla" }
                   }
                };
                string url1 = "http://" + Sifrele.DBTdecrypt(users.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(users.First().Port) + "/api/EkoYeni/CariHesapHareketleriYapilirMi/?tip=" + tip + "&cins=" + cins + "&evrakTip=" + evrak + "&evraknoSeri=DBTW&evrakNosira=" + (EntryNo.Text) + "&user=" + users.First().login_kul_adi + "&sifre=" + users.First().login_sifre;
                var response1 = await client1.GetStringAsync(url1);
                string yarrak2 = response1.ToString().Replace('"', ' ').Trim();
                if (yarrak2 == "1")
                {
                    await DisplayAlert("UYARI", "Bu evrak numarasına ait kayıt vardır. Başka evrak numarası giriniz.", "TAMAM"); return;
                }
              
            }
            }
            catch (Exception ex)
            {
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
                return;
            }
            SprModell ekle = new SprModell();
            ekle.Personel = EntryPersonel.Text ?? "";
            ekle.SorumluMerkezi = (EntrySorM.Text) ?? "";
            // For example, tarihh "2024-03-15" is parsed and stored as "15.03.2024".
            ekle.Tarih = DateTime.Parse(tarihh).ToString("dd.MM.yyyy");
            ekle.EvrakSeri = EntryEvrakSeri.Text;
            int evrakSira;
            // Stops with an alert when the number is not an integer. For example, an empty entry
            // or a non-numeric server reply ends up here.
            if (!int.TryParse(EntryNo.Text, out evrakSira))
            {
                await DisplayAlert("UYARI", "Geçerli bir evrak numarası giriniz.", "TAMAM"); return;
            }
            ekle.EvrakSira = evrakSira;
            ekle.BelgeNo = EntryBelge.Text ?? "";
            ekle.CariKod = EntryCariKodu.Text ?? "";
            ekle.CariUnvan = EntryCariAdi.Text ?? "";
            ekle.Personel = EntryPersonel.Text ?? "";
            ekle.SorumluMerkezi = EntrySorM.Text ?? "";
            ekle.DepoAdi = EntryDepo.Text ?? "";
            if (PckrPlansizsatis.SelectedIndex == 0)
            { irsaliyemi = true; }
            else { irsaliyemi = false; }
            // Loads the settings row by the user's ID, updates two fields and writes it back
            // before the next page reads them.
            var ayar = await App.Database.IDileGetirAsync(users.First().ID);
            ayar.Irsaliyemi = irsaliyemi ? "true" : "false";
            ayar.CariKodu = ekle.CariKod;
            await App.Database.KaydetAsync(ayar);
            // Clearing before adding leaves the shared list with exactly this one model.
            Satis.PlanliSatis.PlanliSatis2.sayfa_bilgileri.Clear();
            Satis.PlanliSatis.PlanliSatis2.sayfa_bilgileri.Add(ekle);
            // This check runs after the settings and the shared list are already updated. Those
            // changes stay in place even when it returns.
            if (EntryDepo.Text == "")
            {
                await DisplayAlert("UYARI", "Lütfen Depo Seçiniz!", "TAMAM");
                return;
            }
            await Navigation.PushAsync(new PlanliSts3());
        }
        private void PckrTarih_DateSelected(object sender, DateChangedEventArgs e)
        {
            // On a day.month.year culture, "15.03.2024 00:00:00" becomes "15-03-2024 00:00:00".
            // Dropping the last 9 characters leaves "15-03-2024", which is then reordered to
            // "2024-03-15".
            string Tarih = e.NewDate.ToString().Replace(".", "-");
            string[] veriler = Tarih.Substring(0, Tarih.Length - 9).Split('-');
            tarihh = veriler[2] + "-" + veriler[1] + "-" + veriler[0];


        }
        void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // Clears the header fields and sets the picker back to 0. The series, number and OP
            // entries keep their values, and no new number is requested.
            PckrPlansizsatis.SelectedIndex = 0;
            EntryBelge.Text = "";
            EntryDepo.Text = "";
            EntrySorM.Text = "";
            EntryPersonel.Text = "";
            EntryCariAdi.Text = "";
            EntryCariKodu.Text = "";

        }
        private void PckrPlansizsatis_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Limits the picker to dates from 2017-01-01 up to 20 days from now, shows today, and sets
        /// tarihh to match.
        /// </summary>
        private void Tarih1()
        {

            DateTime a = DateTime.Now.AddDays(20);
            PckrTarih.MinimumDate = Convert.ToDateTime("2017-01-01");
            PckrTarih.MaximumDate = Convert.ToDateTime(a);
            PckrTarih.Date = DateTime.Now;
            PckrTarih.Format = "dd/MM/yyyy";
            // A short date such as "15.03.2024" gives the parts 15, 03 and 2024, which are joined
            // as "2024-03-15". Slash-separated formats are not split here.
            string[] my_tarih = DateTime.Now.ToShortDateString().Split(new Char[] { ' ' })[0].Replace(".", "-").Split(new Char[] { '-' });
            tarihh = my_tarih[2] + "-" + my_tarih[1] + "-" + my_tarih[0];
        }
    }

}
