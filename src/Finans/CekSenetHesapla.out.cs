/*
 * Computes the amount-weighted average due date for up to ten dated amounts entered on a page, and
 * checks on each appearance whether the stored login is still the active one on the server. Each
 * shown row i pairs Grid_i, Meblag_i and Date_i with entry i of TarihMeblagListesi, and RowNumber
 * counts those rows. BtnEkle and BtnSil show the next row or hide the last one, pushing or popping
 * the list entry in step. Every amount edit, date pick, add or remove calls Hesapla, which reads
 * the amounts back from the entries and writes the resulting date to AOVade. OnAppearing resets
 * all rows and starts Kontrol, which queries the server with the saved credentials and ends the
 * process if the returned OnlineKod no longer matches the local one.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CekSenetHesapla : ContentPage
    {
        /// <summary>
        /// Number of rows currently shown, from 0 to 10; BtnEkle and BtnSil use it to pick which
        /// Grid_N to show or hide, and it moves in step with TarihMeblagListesi.Count.
        /// </summary>
        int RowNumber = 0;
        public string sayfa_adi = "CekSenetHesapla";
        public string gelen_paket_adi = "";
        /// <summary>
        /// One entry per shown row, in row order: entry i holds the date of Date_i and the last
        /// amount parsed from Meblag_i, so the handlers address it by the fixed index i.
        /// </summary>
        List<TarihMeblag> TarihMeblagListesi = new List<TarihMeblag>();
        /// <summary>
        /// Stores the passed name and subscribes the add and remove buttons and all ten amount
        /// entries, so every amount change funnels into Hesapla.
        /// </summary>
        public CekSenetHesapla(string ad)
        {
            InitializeComponent();
            gelen_paket_adi = ad;

            BtnEkle.Clicked += BtnEkle_Clicked;
            BtnSil.Clicked += BtnSil_Clicked;
            Meblag_0.TextChanged += Meblag_0_TextChanged;
            Meblag_1.TextChanged += Meblag_1_TextChanged;
            Meblag_2.TextChanged += Meblag_2_TextChanged;
            Meblag_3.TextChanged += Meblag_3_TextChanged;
            Meblag_4.TextChanged += Meblag_4_TextChanged;
            Meblag_5.TextChanged += Meblag_5_TextChanged;
            Meblag_6.TextChanged += Meblag_6_TextChanged;
            Meblag_7.TextChanged += Meblag_7_TextChanged;
            Meblag_8.TextChanged += Meblag_8_TextChanged;
            Meblag_9.TextChanged += Meblag_9_TextChanged;
        }

        /// <summary>
        /// Keeps at most two characters after the first comma: for "12,3456" the comma is at index
        /// 2, 7 - 1 - 2 = 4 exceeds 2, so Substring(0, 5) gives "12,34". The trimmed text is
        /// written to Meblag_1 and selected in full.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Contains(","))
            {
                if ((e.NewTextValue.Length - 1 - e.NewTextValue.IndexOf(",")) > 2)
                {
                    string newValue = e.NewTextValue.Substring(0, e.NewTextValue.IndexOf(",") + 2 + 1);
                    Meblag_1.Text = newValue;
                    Meblag_1.SelectionLength = newValue.Length;
                }
            }
        }
        /// <summary>
        /// Starts every visit with no rows: the list is emptied and RowNumber zeroed so the add and
        /// remove buttons start from row 0 again, all grids are hidden and every date picker goes
        /// back to today.
        /// </summary>
        protected override async void OnAppearing()
        {
            TarihMeblagListesi.Clear();
            RowNumber = 0;
            Grid_0.IsVisible = false;
            Grid_1.IsVisible = false;
            Grid_2.IsVisible = false;
            Grid_3.IsVisible = false;
            Grid_4.IsVisible = false;
            Grid_5.IsVisible = false;
            Grid_6.IsVisible = false;
            Grid_7.IsVisible = false;
            Grid_8.IsVisible = false;
            Grid_9.IsVisible = false;
            Date_0.Date = DateTime.Now.Date;
            Date_1.Date = DateTime.Now.Date;
            Date_2.Date = DateTime.Now.Date;
            Date_3.Date = DateTime.Now.Date;
            Date_4.Date = DateTime.Now.Date;
            Date_5.Date = DateTime.Now.Date;
            Date_6.Date = DateTime.Now.Date;
            Date_7.Date = DateTime.Now.Date;
            Date_8.Date = DateTime.Now.Date;
            Date_9.Date = DateTime.Now.Date;


           base.OnAppearing();
            // Kontrol is async void, so this call returns at its first await and the settings read
            // below runs without waiting for the server check to finish.
            Kontrol();

            // First throws if the stored settings list is empty.
            List<Ayar> listAyar = await App.Database.VerileriGetirAsync();
            var query = listAyar.First();
        }
        /// <summary>
        /// Without a connection only an alert is shown and nothing else is checked. Otherwise the
        /// saved host and port are decrypted to build the request, the user name and password from
        /// the first settings row go into the query string, and the JSON reply is read as a
        /// KullaniciModel.
        /// </summary>
        private async void Kontrol()
        {

            if (!CrossConnectivity.Current.IsConnected)
            {
                await this.DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                //////           KULLANICI KONTROL EDİLİYOR
                try
                {
                // Any exception in this block, such as a failed request, a reply that does not
                // deserialize or an empty settings list, ends in the same server alert below.
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var jsonAnlik = await client.GetStringAsync(url);
                KullaniciModel kullanici = JsonConvert.DeserializeObject<KullaniciModel>(jsonAnlik);

                // The OnlineKod comparison is skipped when the decrypted host equals this fixed
                // address; for any other host a mismatch ends the app.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10")
                {
                    // A server OnlineKod that differs from the local one is reported as a login
                    // from another device; the alert is awaited first so the user sees it before
                    // the process is ended.
                    if (kullanici.OnlineKod != liste.First().OnlineKod)
                    {
                        await this.DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // Kill ends the process at once, so the return below is not reached in
                        // practice.
                        Process.GetCurrentProcess().Kill();

                        return;
                    }
                }
                }
                catch (Exception)
                {
                    await this.DisplayAlert("UYARI", "Sunucuya bağlanılamadı.", "TAMAM");
                }

            }
        }
        private void Date1_DateSelected(object sender, DateChangedEventArgs e)
        {

        }
        /// <summary>
        /// Each of the ten amount handlers only recalculates; Hesapla reads every entry's text
        /// itself, so neither sender nor arguments are needed.
        /// </summary>
        private void Meblag_0_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_1_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_2_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_3_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_4_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_5_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_6_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_7_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_8_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        private void Meblag_9_TextChanged(object sender, EventArgs e)
        {
            Hesapla();
        }
        /// <summary>
        /// Shows the next hidden row, clears its amount and appends an entry dated today with
        /// amount 0, so row index and list index stay equal. With ten rows shown no branch matches
        /// and only the recalculation runs.
        /// </summary>
        private void BtnEkle_Clicked(object sender, EventArgs e)
        {

            if (RowNumber == 0)
            {
                Grid_0.IsVisible = true;
                // An empty text fails the parse in Hesapla, so until an amount is typed the
                // calculation loop stops at this row.
                Meblag_0.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 1)
            {
                Grid_1.IsVisible = true;
                Meblag_1.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 2)
            {
                Grid_2.IsVisible = true;
                Meblag_2.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 3)
            {
                Grid_3.IsVisible = true;
                Meblag_3.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 4)
            {
                Grid_4.IsVisible = true;
                Meblag_4.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 5)
            {
                Grid_5.IsVisible = true;
                Meblag_5.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 6)
            {
                Grid_6.IsVisible = true;
                Meblag_6.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 7)
            {
                Grid_7.IsVisible = true;
                Meblag_7.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 8)
            {
                Grid_8.IsVisible = true;
                Meblag_8.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            else if (RowNumber == 9)
            {
                Grid_9.IsVisible = true;
                Meblag_9.Text = "";
                TarihMeblag tarihMeblag = new TarihMeblag();
                tarihMeblag.Tarih = DateTime.Now.Date;
                tarihMeblag.Meblag = 0;
                TarihMeblagListesi.Add(tarihMeblag);
                RowNumber++;
            }
            // Runs even when no row was added, so the shown date always reflects the current
            // entries.
            Hesapla();
        }

        /// <summary>
        /// Hides the last shown row, chosen by RowNumber, clears its amount and date and drops the
        /// last list entry; with no rows shown nothing changes except the recalculation.
        /// </summary>
        private void BtnSil_Clicked(object sender, EventArgs e)
        {
            if (RowNumber == 1)
            {
                Grid_0.IsVisible = false;
                Meblag_0.Text = "";
                // The date is reset before RemoveAt, so if the picker raises DateSelected for this
                // change its handler still finds index 0 in the list.
                Date_0.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 2)
            {
                Grid_1.IsVisible = false;
                Meblag_1.Text = "";
                Date_1.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 3)
            {
                Grid_2.IsVisible = false;
                Meblag_2.Text = "";
                Date_2.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 4)
            {
                Grid_3.IsVisible = false;
                Meblag_3.Text = "";
                Date_3.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 5)
            {
                Grid_4.IsVisible = false;
                Meblag_4.Text = "";
                Date_4.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 6)
            {
                Grid_5.IsVisible = false;
                Meblag_5.Text = "";
                Date_5.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 7)
            {
                Grid_6.IsVisible = false;
                Meblag_6.Text = "";
                Date_6.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 8)
            {
                Grid_7.IsVisible = false;
                Meblag_7.Text = "";
                Date_7.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 9)
            {
                Grid_8.IsVisible = false;
                Meblag_8.Text = "";
                Date_8.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            else if (RowNumber == 10)
            {
                Grid_9.IsVisible = false;
                Meblag_9.Text = "";
                Date_9.Date = DateTime.Now;
                TarihMeblagListesi.RemoveAt(TarihMeblagListesi.Count - 1);
                RowNumber--;
            }
            Hesapla();
        }

        /// <summary>
        /// Copies the picked date into entry 0 and recalculates; entry 0 must already exist, which
        /// BtnEkle ensures once row 0 is shown.
        /// </summary>
        private void Date_DateSelected_0(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[0].Tarih = e.NewDate;
            Hesapla();
        }
        /// <summary>
        /// Same pattern for row 1; each of the ten date handlers writes only its own fixed index.
        /// </summary>
        private void Date_DateSelected_1(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[1].Tarih = e.NewDate;
            Hesapla();
        }
        private void Date_DateSelected_2(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[2].Tarih = e.NewDate;
            Hesapla();
        }

        private void Date_DateSelected_3(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[3].Tarih = e.NewDate;
            Hesapla();
        }
        private void Date_DateSelected_4(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[4].Tarih = e.NewDate;
            Hesapla();
        }
        private void Date_DateSelected_5(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[5].Tarih = e.NewDate;
            Hesapla();
        }

        private void Date_DateSelected_6(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[6].Tarih = e.NewDate;
            Hesapla();
        }
        private void Date_DateSelected_7(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[7].Tarih = e.NewDate;
            Hesapla();
        }
        private void Date_DateSelected_8(object sender, DateChangedEventArgs e)
        {
            TarihMeblagListesi[8].Tarih = e.NewDate;
            Hesapla();
        }
        private void Date_DateSelected_9(object sender, DateChangedEventArgs e)
        {
            // Index 9 exists only when all ten rows are shown.
            TarihMeblagListesi[9].Tarih = e.NewDate;
            Hesapla();
        }
        /// <summary>
        /// Computes the amount-weighted average day offset from today and shows today plus that
        /// offset. For 1000 due in 10 days and 3000 due in 30 days, Bolunen = 10*1000 + 30*3000 =
        /// 100000 and Bolen = 4000, giving today + 25 days.
        /// </summary>
        public void Hesapla()
        {
            double Bolunen = 0;
            // Walks the list in row order, and each i reads its own Meblag_i entry; the first row
            // whose text does not parse as a double, such as an empty one, stops the loop, so
            // later rows add nothing to Bolunen.
            for (int i = 0; i < TarihMeblagListesi.Count; i++)
            {
                if (i == 0)
                {
                    double Toplam = 0;

                    // double.TryParse uses the current culture, so whether a comma or a point is
                    // read as the decimal separator depends on the device settings.
                    if (double.TryParse(Meblag_0.Text, out Toplam) == false) { break; }
                    // The parsed amount is stored back into the entry so that the Sum after the
                    // loop sees it.
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    // Negating today minus the due date gives days from today to the due date: a
                    // date 10 days ahead gives 10, today gives 0 and a past date a negative count.
                    // Days keeps only whole days of the span.
                    FarkDay = -(defaultTime.Date - TarihMeblagListesi[i].Tarih).Days;
                    // Each amount is weighted by its offset, so larger amounts pull the average
                    // toward their own date.
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }
                if (i == 1)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_1.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    FarkDay = -(defaultTime.Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }
                if (i == 2)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_2.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    FarkDay = -(defaultTime.Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }
                if (i == 3)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_3.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    FarkDay = -(defaultTime.Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }
                if (i == 4)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_4.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    FarkDay = -(defaultTime.Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }
                if (i == 5)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_5.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    FarkDay = -(defaultTime.Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }
                if (i == 6)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_6.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    FarkDay = -(defaultTime.Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }

                if (i == 7)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_7.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    // Same computation as the earlier rows; the extra parentheses change nothing.
                    FarkDay = -((defaultTime).Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }
                if (i == 8)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_8.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    FarkDay = -((defaultTime).Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }
                if (i == 9)
                {
                    double Toplam = 0;

                    if (double.TryParse(Meblag_9.Text, out Toplam) == false) { break; }
                    TarihMeblagListesi[i].Meblag = Toplam;
                    int FarkDay = 0;
                    DateTime defaultTime = DateTime.Now;
                    FarkDay = -((defaultTime).Date - TarihMeblagListesi[i].Tarih).Days;
                    Bolunen = Bolunen + (FarkDay * TarihMeblagListesi[i].Meblag);
                }

            }
            string Avg = "";
            // The divisor sums the stored amount of every entry, including entries after a stop in
            // the loop, which keep the amount from an earlier run or the 0 given when the row was
            // added.
            double Bolen = TarihMeblagListesi.Sum(x => x.Meblag);
            // A zero total, as with no rows or all amounts zero, would give an infinite or NaN day
            // count, so today is shown instead.
            if (Bolen != 0)
            {
                DateTime Ayar = DateTime.Now;
                Ayar = Ayar.Date;
                // AddDays keeps the fraction as hours, but the format below shows only the date:
                // 1000 due today and 2000 due tomorrow give 2000 / 3000, about 0.67 days, which
                // still displays today.
                Ayar = Ayar.AddDays(Bolunen / Bolen);
                // In .NET custom formats the '/' stands for the culture's date separator, so the
                // shown separator can differ from a slash.
                Avg = Ayar.ToString("dd/MM/yyyy");
            }
            else
            {
                DateTime Ayar = DateTime.Now;
                Ayar = Ayar.Date;
                Avg = Ayar.ToString("dd/MM/yyyy");
            }

            // AOVade always receives a date, today when nothing can be averaged.
            AOVade.Text = Avg;
        }

        
    }
}
