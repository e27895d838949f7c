/*
 * Lets the user pick a customer from locally stored customer records shown in a grid sorted by
 * customer name. Every time the page appears, the region, rep, province and district combo boxes
 * are refilled with distinct values. A selection in any of them replaces the grid with the
 * matching records. A search box filters on code, name, phone, province and district. Each loader
 * and filter reads the full customer list from the database again, and none shares results with
 * another. Tapping a customer copies its fields into the first settings row, saves it, clears the
 * static gelen_sayfa_adi and pops this page.
 */
using DranoTor.GridRengi;
using DranoTor.Modull;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DranoTor.Ortak
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cariler : ContentPage
    {
        public static string cari_bakiye = "";
        public static string cari_kodu = "";
        public static string cari_adi = "";
        public static string cari_telefon = "";

        /// <summary>
        /// Static fields belong to the class, not to one page instance, so their values outlive the
        /// page and are shared by every Cariler created.
        /// </summary>
        public static string sayfa_adi = "Cariler";
        /// <summary>
        /// Cleared to an empty string when a customer is chosen, just before the page pops.
        /// </summary>
        public static string gelen_sayfa_adi = "";
        /// <summary>
        /// Holds the search text passed to the constructor; GetVeriler writes it into the search
        /// box once the grid has been loaded.
        /// </summary>
        public static string gelen_arama_degeri = "";
        public static ArrayList gelen_veriler = new ArrayList();


        public List<VeriModel> veriler;

        /// <summary>
        /// Runs on every appearance, so the option lists are rebuilt after returning from another
        /// page. The four fill methods are async void and not awaited, so they run side by side,
        /// each with its own database read.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BolgeDoldur();
            BenimMusteriDoldur();
            IlDoldur();
            IlceDoldur();
        }


        /// <summary>
        /// Collects distinct region names in first-seen order; a null name is added once, because
        /// List.Contains also matches null.
        /// </summary>
        async void BolgeDoldur()
        {
            List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();

            List<string> secenekler = new List<string>();
            foreach (CarilerKayit item in carilerKayit)
            {
                if (!secenekler.Contains(item.BolgeAdi))
                {
                    secenekler.Add(item.BolgeAdi);
                }

            }
            PickerBolge.ComboBoxSource = secenekler;

        }
        /// <summary>
        /// Each rep option is name plus one space plus surname. The rep filter below builds the same
        /// string from each record and compares it whole.
        /// </summary>
        async void BenimMusteriDoldur()
        {
            List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();

            List<string> secenekler = new List<string>();
            foreach (CarilerKayit item in carilerKayit)
            {
                if (!secenekler.Contains(item.PersonelAdi + " " + item.PersonelSoyadi))
                {
                    secenekler.Add(item.PersonelAdi + " " + item.PersonelSoyadi);
                }

            }
            PickerBenimMusteri.ComboBoxSource = secenekler;

        }

        /// <summary>
        /// Same pattern as BolgeDoldur, over the province field.
        /// </summary>
        async void IlDoldur()
        {
            List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();
            List<string> secenekler = new List<string>();
            foreach (CarilerKayit item in carilerKayit)
            {
                if (!secenekler.Contains(item.CARIIL))
                {
                    secenekler.Add(item.CARIIL);
                }
            }
            PickerIl.ComboBoxSource = secenekler;

        }

        /// <summary>
        /// Same pattern again, over the district field; districts are not narrowed by the chosen
        /// province.
        /// </summary>
        async void IlceDoldur()
        {
            List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();

            List<string> secenekler = new List<string>();
            foreach (CarilerKayit item in carilerKayit)
            {
                if (!secenekler.Contains(item.CARIILCE))
                {
                    secenekler.Add(item.CARIILCE);
                }
            }
            PickerIlce.ComboBoxSource = secenekler;

        }

        /// <summary>
        /// Shows the records whose region name contains the selected text, ordered by customer
        /// name; filters do not combine, and each selection replaces the grid.
        /// </summary>
        async void PickerBolge_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();

                // SelectedIndex is -1 when nothing is selected, so clearing the box leaves the
                // grid as it was.
                if (PickerBolge.SelectedIndex > -1)
                {
                    string bolge = PickerBolge.SelectedValue.ToString();
                    List<CarilerKayit> secenekler = new List<CarilerKayit>();
                    foreach (CarilerKayit item in carilerKayit)
                    {
                        // The match is a substring test, not equality. Selecting "Ege" would also
                        // list records whose region is "Güney Ege".
                        if (item.BolgeAdi != null && item.BolgeAdi.Contains(bolge))
                        {
                            secenekler.Add(item);
                        }
                    }
                    // The source is set to null before the new sorted sequence is bound, so the
                    // grid rebinds from an empty source.
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = (from x in secenekler select x).OrderBy(x => x.CARIADI);

                }

            }
            catch { }
        }

        /// <summary>
        /// Same as the region handler, but matching on the province field by substring.
        /// </summary>
        async void PickerIl_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();
                if (PickerIl.SelectedIndex > -1)
                {
                    string il = PickerIl.SelectedValue.ToString();
                    List<CarilerKayit> secenekler = new List<CarilerKayit>();
                    foreach (CarilerKayit item in carilerKayit)
                    {
                        if (item.CARIIL.Contains(il))
                        {
                            secenekler.Add(item);
                        }
                    }
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = (from x in secenekler select x).OrderBy(x => x.CARIADI);

                }

            }
            catch { }
        }

        /// <summary>
        /// Same as the region handler, but matching on the district field by substring.
        /// </summary>
        async void PickerIlce_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();
                if (PickerIlce.SelectedIndex > -1)
                {
                    string ilce = PickerIlce.SelectedValue.ToString();
                    List<CarilerKayit> secenekler = new List<CarilerKayit>();
                    foreach (CarilerKayit item in carilerKayit)
                    {
                        if (item.CARIILCE.Contains(ilce))
                        {
                            secenekler.Add(item);
                        }
                    }
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = (from x in secenekler select x).OrderBy(x => x.CARIADI);

                }

            }
            catch { }
        }

        async void PickerBenimMusteri_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            try
            {
                List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();
                if (PickerBenimMusteri.SelectedIndex > -1)
                {
                    string personela = PickerBenimMusteri.SelectedValue.ToString();
                    List<CarilerKayit> secenekler = new List<CarilerKayit>();
                    foreach (CarilerKayit item in carilerKayit)
                    {
                        // The whole selected name is compared with each record's name plus
                        // surname, built the same way as the options, so only that rep's
                        // customers are listed.
                        if (item.PersonelAdi + " " + item.PersonelSoyadi == personela)
                        {
                            secenekler.Add(item);
                        }
                    }
                    dataGrid.ItemsSource = null;
                    dataGrid.ItemsSource = (from x in secenekler select x).OrderBy(x => x.CARIADI);

                }

            }
            catch { }
        }

        /// <summary>
        /// Loads all settings rows and takes the ID of the first, then fetches that row by ID. At
        /// least one settings row must exist, because First throws on an empty list.
        /// </summary>
        private async void DataGrid_GridTapped(object sender, GridTappedEventArgs e)
        {
            // A tap that carries no row data is ignored, so nothing is saved and the page stays
            // open.
            if (e.RowData == null) return;
            var verimodel = (e.RowData as CarilerKayit);
            List<Ayar> ayarkontrol = await App.Database.VerileriGetirAsync();
            Ayar ayarlar = await App.Database.IDileGetirAsync(ayarkontrol.First().ID);
            ayarlar.CariKodu = verimodel.CARIKODU;
            ayarlar.CariAdi = verimodel.CARIADI;
            ayarlar.CariBakiye = verimodel.BAKIYE;
            ayarlar.TL_Bakiye = verimodel.TL_Bakiye;
            ayarlar.USD_Bakiye = verimodel.USD_Bakiye;
            ayarlar.EUR_Bakiye = verimodel.EUR_Bakiye;
            ayarlar.CARIIL = verimodel.CARIIL;
            ayarlar.CARIILCE = verimodel.CARIILCE;
            ayarlar.CARISATISFIYATKODU = verimodel.CARISATISFIYATKODU;
            ayarlar.Tarih = verimodel.Tarih;
            ayarlar.BolgeKodu = verimodel.BolgeKodu;
            ayarlar.BolgeAdi = verimodel.BolgeAdi;
            ayarlar.OdemePlaniAdi = verimodel.OdemePlaniAdi;
            // A missing payment-plan code is stored as an empty string rather than null; the other
            // copied fields keep null as it is.
            ayarlar.OdemePlaniKodu = verimodel.OdemePlaniKodu ?? "";
            ayarlar.OdemePlaniOrtGun = verimodel.OdemePlaniOrtGun;
            ayarlar.Personel_Adi = verimodel.PersonelAdi;
            ayarlar.Personel_Soyadi = verimodel.PersonelSoyadi;
            ayarlar.Personel_Kodu = verimodel.TemsilciKodu;
            // The settings row is saved and awaited before the page is popped, so the write has
            // finished by the time navigation goes back.
            await App.Database.KaydetAsync(ayarlar);
            gelen_sayfa_adi = "";
            await Navigation.PopAsync();
        }

        /// <summary>
        /// The search value is stored before the page is built. GetVeriler is not awaited, so
        /// InitSearch runs while the database read is still pending.
        /// </summary>
        public Cariler(string ad)
        {
            gelen_arama_degeri = ad;
            InitializeComponent();
            GetVeriler();
            InitSearch();
        }


        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
          
        }

        /// <summary>
        /// This copies the same customer fields into the settings row as the grid tap handler.
        /// </summary>
        private async void Liste_bilgi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var verimodel = (e.Item as CarilerKayit);
            List<Ayar> ayarkontrol = await App.Database.VerileriGetirAsync();
            Ayar ayarlar = await App.Database.IDileGetirAsync(ayarkontrol.First().ID);

            ayarlar.CariKodu = verimodel.CARIKODU;
            ayarlar.CariAdi = verimodel.CARIADI;
            ayarlar.CariBakiye = verimodel.BAKIYE;
            ayarlar.TL_Bakiye = verimodel.TL_Bakiye;
            ayarlar.USD_Bakiye = verimodel.USD_Bakiye;
            ayarlar.EUR_Bakiye = verimodel.EUR_Bakiye;
            ayarlar.OdemePlaniAdi = verimodel.OdemePlaniAdi;
            ayarlar.OdemePlaniKodu = verimodel.OdemePlaniKodu ?? "";
            ayarlar.OdemePlaniOrtGun = verimodel.OdemePlaniOrtGun;
            ayarlar.CARIIL = verimodel.CARIIL;
            ayarlar.CARIILCE = verimodel.CARIILCE;
            ayarlar.CARISATISFIYATKODU = verimodel.CARISATISFIYATKODU;
            ayarlar.Tarih = verimodel.Tarih;
            ayarlar.Personel_Kodu = verimodel.TemsilciKodu;
            ayarlar.BolgeKodu = verimodel.BolgeKodu;
            ayarlar.BolgeAdi = verimodel.BolgeAdi;
            ayarlar.Personel_Adi = verimodel.PersonelAdi;
            ayarlar.Personel_Soyadi = verimodel.PersonelSoyadi;

            await App.Database.KaydetAsync(ayarlar);
            gelen_sayfa_adi = "";
            await Navigation.PopAsync();
        }
        /// <summary>
        /// Both typing and the search button call the same filter, so every keystroke reloads the
        /// customer list from the database.
        /// </summary>
        private void InitSearch()
        {
            this.filterText.TextChanged += (s, e) => 
            {
                FilterItem(this.filterText.Text);
            };
            this.filterText.SearchButtonPressed += (s, e) =>
            {
                FilterItem(this.filterText.Text);
            };
        }

        /// <summary>
        /// An empty or whitespace-only filter shows the whole list. Otherwise a record is kept when
        /// any of code, name, phone, province or district contains the filter text, with case
        /// ignored on both sides.
        /// </summary>
        async void FilterItem(string filter)
        {
            List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();
            dataGrid.View.Refresh();
            if (string.IsNullOrWhiteSpace(filter))
            {
                dataGrid.ItemsSource = (from x in carilerKayit select x).OrderBy(x => x.CARIADI);

            }
            else
            {
                // Null fields are compared as empty strings. For example, the filter "ank" keeps a
                // record whose province is "ANKARA", since both become lower case before Contains.
                dataGrid.ItemsSource = (from x in carilerKayit
                                        where (x.CARIKODU ?? "").ToLower().Contains(filter.ToLower()) ||
                                        (x.CARIADI ?? "").ToLower().Contains(filter.ToLower())
                                        || (x.CARITELEFON ?? "").ToLower().Contains(filter.ToLower())
                                        || (x.CARIIL ?? "").ToLower().Contains(filter.ToLower())
                                        || (x.CARIILCE ?? "").ToLower().Contains(filter.ToLower())

                                        select x).OrderBy(x => x.CARIADI);
            }
            // Passing false re-evaluates the view's filter over the items just bound.
            dataGrid.View.RefreshFilter(false);
        }


        /// <summary>
        /// Binds the full sorted list first. The filter from the search text then narrows it, or
        /// shows everything again when the text is empty.
        /// </summary>
        async void GetVeriler()
        {
            try
            {
                List<CarilerKayit> carilerKayit = await App.Database.VerileriGetirCariAsync();

                dataGrid.ItemsSource = (from x in carilerKayit select x).OrderBy(x => x.CARIADI);
               

                // Setting the search text raises TextChanged, so FilterItem runs and replaces the
                // full list just bound above.
                filterText.Text = gelen_arama_degeri;
               
                
            }
            catch (Exception ex)
            {

                // A failure while loading is shown in an alert with the exception message, and the
                // grid keeps whatever it held before.
                await DisplayAlert("UYARI", ex.Message, "TAMAM");
            }
        
             
        }
    }
}
