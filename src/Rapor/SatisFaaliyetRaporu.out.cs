/*
 * Shows a debit and credit report grouped by main group for a date range, built from the local
 * SQLite store. The constructor sets the range from the first day of the current month to now.
 * OnAppearing loads user permissions, then VeriAktar turns the pickers and the entry into a
 * FinansalRapor_Filtreleme, and DinamikRaporAl queries, binds the list and colours border4 by the
 * sign of the balance. Tapping a row opens the account statement for the same range. The two date
 * handlers keep the start date no later than the end date.
 */
using DranoTor.Servis;
using DranoTor.Sınıflar;
using DranoTor.Rapor.Alacakborc;
using System.Collections.Generic;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.TextInputLayout;
using DranoTor.Sınıflar.Veriler;
using DranoTor;
using Acr.UserDialogs;
using DranoTor.GridRengi;

namespace DranoTor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Alacakverecek : ContentPage
    {

        /// <summary>
        /// One service instance for the page, used for the permission fetch and the online check.
        /// </summary>
        Servisler Servis = new Servisler();

        public Alacakverecek()
        {

            InitializeComponent();

            
            DateTime bugun = DateTime.Today;

            // This moves back to the first day of the month: on the 17th, AddDays(1 - 17) is
            // AddDays(-16), which gives the 1st.
            var bugun1 = bugun.AddDays(1 - bugun.Day);

            PickerBaslama.Date = bugun1;

            PickerBitis.Date = DateTime.Now;

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This is awaited before the try block, so an exception from it does not reach the
            // toast or the HideLoading in finally.
            await Servis.KullaniciYetkileriGetir(Ayarlar.EvrakCinsi);

            try
            {
                await VeriAktar();
            }
            catch (Exception Exception)
            {
                UserDialogs.Instance.Toast(Exception.Message);
            }
            finally
            {
                // This runs even when VeriAktar throws after its ShowLoading, so the loading
                // overlay is always cleared.
                UserDialogs.Instance.HideLoading();
            }
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Yükleniyor");

            await Navigation.PushAsync(new Favoriler(null, "Alacakverecek", false));

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Reads the filter from the current state of the controls, so OnAppearing reloads with
        /// whatever the user last chose.
        /// </summary>
        async Task VeriAktar()
        {

            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor.");

            FinansalRapor_Filtreleme filtreleme = new FinansalRapor_Filtreleme();

            filtreleme.Baslangic_Tarihi = PickerBaslama.Date;
            filtreleme.Bitis_Tarihi = PickerBitis.Date;

            // SelectedIndex is -1 when nothing is chosen, and Anagrup then keeps its default.
            if (PckrSatır.SelectedIndex > -1)
            {
                filtreleme.Anagrup = PckrSatır.Items[PckrSatır.SelectedIndex];
            }

            // The entry text is passed as it is, even when null or empty.
            filtreleme.Grup_Kodu_Cari = EntrySorM.Text;

            if (PckrParaBirimi.SelectedIndex > -1)
            {
                filtreleme.ParaBirimi = PckrParaBirimi.Items[PckrParaBirimi.SelectedIndex];
            }

            await DinamikRaporAl(filtreleme);

            UserDialogs.Instance.HideLoading();

        }

        /// <summary>
        /// Does nothing when Servis.OnlineMi() is false, so the list and border4 keep their
        /// previous values.
        /// </summary>
        public async Task DinamikRaporAl(FinansalRapor_Filtreleme filtre)
        {
            if (Servis.OnlineMi())
            {
                
                List<AnaGruplar> LST_ANAGRUPLAR = new List<AnaGruplar>();

                SQLite.SQLiteConnection baglanti = await SqlLite.SqliteAyarlastir();
                {
                    LST_ANAGRUPLAR = SqlLite.SatisFaaliyetleri.SF_Rapor(baglanti, filtre);
                }
                List<AnaGruplar> rapor = LST_ANAGRUPLAR;

                // The list is bound before the totals are computed, so rows show even when the
                // result is empty.
                Liste_Anagruplar.ItemsSource = rapor;
                
                double toplamBorc = 0;
                double toplamAlacak = 0;
                double bakiye = 0;

                

                // With no rows the user only gets a toast, and border4 keeps its earlier colour.
                if (rapor.Count == 0)
                {
                    DependencyService.Get<IToast>().Short("Rapor verisi bulunamadı.");
                }
                else
                {
                    foreach (var item in rapor)
                    {
                        toplamBorc += item.Borc;
                        toplamAlacak += item.Alacak;
                    }

                    // Balance is total debit minus total credit. For example, debits 100 and 50
                    // against a credit of 120 give 30, so the border is DarkSeaGreen. A balance of
                    // -20 gives LightSalmon, and exactly 0 gives White.
                    bakiye = toplamBorc - toplamAlacak;

                    if (bakiye > 0)
                        border4.BackgroundColor = Xamarin.Forms.Color.DarkSeaGreen;
                    else if (bakiye == 0)
                        border4.BackgroundColor = Xamarin.Forms.Color.White;
                    else
                        border4.BackgroundColor = Xamarin.Forms.Color.LightSalmon;

                }

                
            }
        }
        /// <summary>
        /// Opens the account statement for the tapped row, passing the row's account code and
        /// Birlestir, the page's date range and the branch code from Ayarlar. The page is dimmed
        /// while the push is awaited and restored afterwards.
        /// </summary>
        private async void Liste_Anagruplar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            this.Opacity = 0.5;

            UserDialogs.Instance.ShowLoading("Yükleniyor");

            AnaGruplar item = e.Item as AnaGruplar;
            
            Sınıflar.GetRequestModel.PageParameter model = new Sınıflar.GetRequestModel.PageParameter();
            model.AccountCode = item.Hesap_Kodu;
            model.StartDate = PickerBaslama.Date;
            model.EndDate = PickerBitis.Date;
            model.CloseRestricted = true;
            model.BranchCode = Ayarlar.SubeKodu;
            model.BuCari= item.Birlestir;

            // "5" is passed to the statement page as its second argument.
            await Navigation.PushAsync(new Ekstre.Ekstre(model, "5"));

            UserDialogs.Instance.HideLoading();

            this.Opacity = 1;


        }
        /// <summary>
        /// If the new start date is later than the end date, the end date is moved up to match. For
        /// example, a start of the 20th with an end of the 10th makes both the 20th.
        /// </summary>
        private async void PickerBaslama_DateSelected(object sender, DateChangedEventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Tarih Aralığı Değiştiriliyor.");

            if (PickerBaslama.Date > PickerBitis.Date)
            {
                PickerBitis.Date = PickerBaslama.Date;
                await DisplayAlert("Uyarı", "Başlangıç bitiş tarihinden büyük olamaz. Bitiş Tarihi Değiştirildi.", "Tamam");
            }

            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// This mirrors the start handler: an end date earlier than the start date pulls the start
        /// date back to it.
        /// </summary>
        private async void PickerBitis_DateSelected(object sender, DateChangedEventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Tarih Aralığı Değiştiriliyor.");

            if (PickerBaslama.Date > PickerBitis.Date)
            {
                PickerBaslama.Date = PickerBitis.Date;
                await DisplayAlert("Uyarı", "Başlangıç bitiş tarihinden büyük olamaz. Başlangıç Tarihi Değiştirildi.", "Tamam");
            }

            UserDialogs.Instance.HideLoading();
        }

    }
}
