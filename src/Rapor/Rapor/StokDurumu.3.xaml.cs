using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using DranoTor.Cari;
using DranoTor.Localization;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Preferences;

namespace DranoTor.Rapor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StokDurumu : ContentPage
    {
        private Image HizliErisim;
        private SearchBar filterText;
        private SfButton BtnGetir;
        private SfBorder border4;
        private SfBorder border9;
        private ListView listView;

        public StokDurumu()
        {
            InitializeComponent();
            ListeGetir();
        }

        private void InitializeComponent()
        {
            Title = "Stok Durumu";
            BackgroundColor = Color.FromHex("#EEEEEE");

            Grid baslikCubugu = new Grid { Margin = new Thickness(0), Padding = new Thickness(0) };
            baslikCubugu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            baslikCubugu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Label baslikEtiketi = new Label
            {
                Text = "Stok Durumu",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(baslikEtiketi, 0);
            baslikCubugu.Children.Add(baslikEtiketi);
            HizliErisim = new Image
            {
                ClassId = "BOS",
                Source = "BOS.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(HizliErisim, 1);
            TapGestureRecognizer hizliErisimDokunma = new TapGestureRecognizer();
            hizliErisimDokunma.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
            HizliErisim.GestureRecognizers.Add(hizliErisimDokunma);
            baslikCubugu.Children.Add(HizliErisim);
            NavigationPage.SetTitleView(this, baslikCubugu);

            filterText = new SearchBar { HeightRequest = 40, Placeholder = "Ara.." };
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetColumn(filterText, 0);
            BtnGetir = new SfButton
            {
                Margin = new Thickness(0, 5, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "Getir",
                CornerRadius = new Thickness(8),
                BackgroundColor = Color.FromHex("#1BBC9B")
            };
            Grid.SetColumn(BtnGetir, 1);
            Grid aramaSatiri = new Grid { HeightRequest = 46 };
            aramaSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            aramaSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            aramaSatiri.Children.Add(filterText);
            aramaSatiri.Children.Add(BtnGetir);
            StackLayout aramaYigini = new StackLayout();
            aramaYigini.Children.Add(aramaSatiri);
            Grid aramaAlani = new Grid();
            aramaAlani.Children.Add(aramaYigini);

            Grid baslikSatiri = new Grid();
            baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            for (int i = 0; i < 19; i++)
            {
                baslikSatiri.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            }
            BaslikEkle(baslikSatiri, 0, "Stok Kodu", StokKoduTapped, TextAlignment.Start);
            BaslikEkle(baslikSatiri, 1, "Stok Adı", StokAdıTapped, TextAlignment.Start);
            BaslikEkle(baslikSatiri, 2, "Ana Grup Kodu", AnaGrupKoduTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 3, "AnaGrupAdı", AnaGrupAdıTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 4, "AltGrupKodu", AltGrupKoduTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 5, "AltGrupAdı", AltGrupAdıTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 6, "Cinsi", CinsiTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 7, "Kalinlik", KalinlikTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 8, "Ebat", EbatTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 9, "Boy", BoyTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 10, "Ana_Grup", Ana_GrupTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 11, "Alt_Grup", Alt_GrupTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 12, "Kalite", KaliteTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 13, "Renk", RenkTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 14, "Model", ModelTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 15, "Kategori", KategoriTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 16, "Özel", ÖzelTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 17, "Birim", BirimTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 18, "Satış Fiyatı", SatışFiyatıTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 19, "Para Birimi", ParaBirimiTapped, TextAlignment.End);
            BaslikEkle(baslikSatiri, 20, "Tüm Depolar", TümDepolarTapped, TextAlignment.End);

            border4 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = baslikSatiri
            };
            Grid.SetRow(border4, 0);

            listView = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White,
                HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 575d : Device.Idiom == TargetIdiom.Phone ? 500d : 0d,
                ItemTemplate = new DataTemplate(new SatirSablonu { root = this }.LoadDataTemplate)
            };
            border9 = new SfBorder
            {
                CornerRadius = new Thickness(9),
                BorderColor = Color.FromHex("#DDDDDD"),
                BackgroundColor = Color.White,
                BorderWidth = 1,
                Content = listView
            };
            Grid.SetRow(border9, 1);

            Grid tablo = new Grid { WidthRequest = 1800 };
            tablo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tablo.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            tablo.Children.Add(border4);
            tablo.Children.Add(border9);
            ScrollView yatayKaydirma = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = tablo };
            Grid tabloAlani = new Grid();
            tabloAlani.Children.Add(yatayKaydirma);

            StackLayout govde = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            govde.Children.Add(aramaAlani);
            govde.Children.Add(tabloAlani);

            Thickness kenarBoslugu;
            bool yatayEkran = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Landscape;
            if (Device.Idiom == TargetIdiom.Phone)
                kenarBoslugu = yatayEkran ? new Thickness(150, 0) : new Thickness(30, 10, 30, 0);
            else if (Device.Idiom == TargetIdiom.Tablet)
                kenarBoslugu = new Thickness(50, 10, 50, 0);
            else
                kenarBoslugu = new Thickness(30);

            StackLayout cerceve = new StackLayout
            {
                Margin = kenarBoslugu,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            cerceve.Children.Add(govde);

            ScrollView icKaydirma = new ScrollView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = Device.Idiom == TargetIdiom.Phone ? LayoutOptions.FillAndExpand : LayoutOptions.CenterAndExpand,
                Content = cerceve
            };
            Grid sayfaIzgarasi = new Grid();
            sayfaIzgarasi.Children.Add(icKaydirma);
            Content = new ScrollView { Content = sayfaIzgarasi };
        }

        private void BaslikEkle(Grid baslik, int sutun, string metin, EventHandler tiklandi, TextAlignment yatayHiza)
        {
            Grid hucre = new Grid { WidthRequest = 50 };
            Grid.SetColumn(hucre, sutun);
            TapGestureRecognizer dokunma = new TapGestureRecognizer();
            dokunma.Tapped += tiklandi;
            hucre.GestureRecognizers.Add(dokunma);
            hucre.Children.Add(new Label
            {
                Text = metin,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = yatayHiza,
                FontSize = 15,
                TextColor = Color.Gray
            });
            baslik.Children.Add(hucre);
        }

        private void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
        }

        private async void ListeGetir(string filtre = null)
        {
            filtreListesi = null;
            List<Stok> Liste = new List<Stok>();
            Liste.Add(new Stok { Ad = "Stok Adı" });
            HttpClient httpClient = new HttpClient(Cari.Connection.ConnectionITS());
            httpClient.BaseAddress = new Uri(Ayarlar.ApiBaseUrl);
            HttpResponseMessage response = await httpClient.GetAsync("Stok/Get");
            if (response.StatusCode ==
                System.Net.HttpStatusCode.OK)
            {
                string result = await response.Content.ReadAsStringAsync();
                var jsonS = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Syncfusion.XForms.ComboBox.ComboBoxItem>>(result);
                foreach (var json in jsonS)
                {
                    _StokKodu = json.Text;
                    httpClient.DefaultRequestHeaders.Remove("StokKodu");
                    httpClient.DefaultRequestHeaders.Add("StokKodu", _StokKodu);
                    HttpResponseMessage response2 = await httpClient.GetAsync("Stok/GetStokBySinifKodu");
                    if (response2.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        string result2 = await response2.Content.ReadAsStringAsync();
                        var jsonS2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Stok>(result2);

                        if (!Liste.Exists(x => x.StokKodu == jsonS2.StokKodu))
                        {
                            Liste.Add(new Stok { StokKodu = jsonS2.StokKodu, Ad = jsonS2.Ad, Ebat = jsonS2.Ebat, Boy = jsonS2.Boy, Kalinlik = jsonS2.Kalinlik, Model = jsonS2.Model, StokKategori = jsonS2.StokKategori, Renk = jsonS2.Renk, Kalite = jsonS2.Kalite, AnaGrupKodu = jsonS2.AnaGrupKodu, AltGrupKodu = jsonS2.AltGrupKodu, AnaGrupAdı = jsonS2.AnaGrupAdı, AltGrupAdı = jsonS2.AltGrupAdı, Birim = jsonS2.Birim, Cinsi = jsonS2.Cinsi, SatisFiyati = jsonS2.SatisFiyati, ParaBirimi = jsonS2.ParaBirimi, TumStokDurum = jsonS2.TumStokDurum, StokDurumu = jsonS2.StokDurumu });
                        }
                    }
                }
            }

            listView.ItemsSource = Liste;

        }
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            if (filtreListesi == null)
            {
                filtreListesi = listView.ItemsSource;
            }
            if (filtreListesi != null)
            {
                SearchBar searchBar = filterText;

                List<Stok> supList = new List<Stok>();
                foreach (var item in filtreListesi)
                {
                    Stok data = item as Stok;

                    System.Reflection.PropertyInfo[] listProp = typeof(Stok).GetProperties();
                    foreach (System.Reflection.PropertyInfo prop in listProp)
                    {
                        if (prop.PropertyType.FullName == "System.String")
                        {
                            searchBar = filterText;
                            string totalString = searchBar.Text;
                            if (!string.IsNullOrEmpty(totalString))
                            {
                                if ((prop.GetValue(data) != null && prop.GetValue(data).ToString().Replace("ı", "i").ToLower().Contains(totalString.Replace("ı", "i")))
                                || (prop.GetValue(data) != null && prop.GetValue(data).ToString().Replace("ı", "i").ToLower().Contains(totalString.Replace("ı", "i").ToLower())))
                                {
                                    supList.Add(data);
                                    break;
                                }
                            }
                            else
                            {
                                supList.Add(data);
                                break;
                            }
                        }
                    }
                }
                if (supList.Count > 0)
                {
                    listView.ItemsSource = supList;
                }
            }
        }

        private void StokKoduTapped(object sender, EventArgs e)
        {
            if (sort == "StokKoduD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.StokKodu).ToList();
                sort = "StokKodu";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.StokKodu).ToList();
                sort = "StokKoduD";
            }
        }
        private void StokAdıTapped(object sender, EventArgs e)
        {
            if (sort == "StokAdıD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Ad).ToList();
                sort = "StokAdı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Ad).ToList();
                sort = "StokAdıD";
            }
        }
        #region Ebat
        private void EbatTapped(object sender, EventArgs e)
        {
            if (sort == "EbatD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Ebat).ToList();
                sort = "Cari Ebatı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Ebat).ToList();
                sort = "EbatD";
            }
        }
        #endregion

        #region Boy
        private void BoyTapped(object sender, EventArgs e)
        {
            if (sort == "BoyD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Boy).ToList();
                sort = "Cari Boyı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Boy).ToList();
                sort = "BoyD";
            }
        }
        #endregion

        #region Ana_Grup
        private void Ana_GrupTapped(object sender, EventArgs e)
        {
            if (sort == "Ana_GrupD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Ana_Grup).ToList();
                sort = "Ana_Grup";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Ana_Grup).ToList();
                sort = "Ana_GrupD";
            }
        }
        #endregion

        #region Alt_Grup
        private void Alt_GrupTapped(object sender, EventArgs e)
        {
            if (sort == "Alt_GrupD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Alt_Grup).ToList();
                sort = "Alt_Grup";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Alt_Grup).ToList();
                sort = "Alt_GrupD";
            }
        }
        #endregion

        #region KALİTE
        private void KaliteTapped(object sender, EventArgs e)
        {
            if (sort == "KaliteD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Kalite).ToList();
                sort = "Kalite";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Kalite).ToList();
                sort = "KaliteD";
            }
        }
        #endregion

        #region RENk
        private void RenkTapped(object sender, EventArgs e)
        {
            if (sort == "RenkD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Renk).ToList();
                sort = "Renk";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Renk).ToList();
                sort = "RenkD";
            }
        }
        #endregion

        #region MODEL
        private void ModelTapped(object sender, EventArgs e)
        {
            if (sort == "ModelD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Model).ToList();
                sort = "Model";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Model).ToList();
                sort = "ModelD";
            }
        }
        #endregion

        #region Kategori
        private void KategoriTapped(object sender, EventArgs e)
        {
            if (sort == "KategoriD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.StokKategori).ToList();
                sort = "Kategori";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.StokKategori).ToList();
                sort = "KategoriD";
            }
        }
        #endregion

        #region Özel
        private void ÖzelTapped(object sender, EventArgs e)
        {
            if (sort == "ÖzelD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Ozel).ToList();
                sort = "Özel";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Ozel).ToList();
                sort = "ÖzelD";
            }
        }
        #endregion

        #region Birim
        private void BirimTapped(object sender, EventArgs e)
        {
            if (sort == "BirimD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Birim).ToList();
                sort = "Birim";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Birim).ToList();
                sort = "BirimD";
            }
        }
        #endregion

        #region Satış Fiyatı
        private void SatışFiyatıTapped(object sender, EventArgs e)
        {
            if (sort == "Satı FiyattD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.SatisFiyati).ToList();
                sort = "Satı Fiyatt";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.SatisFiyati).ToList();
                sort = "Satı FiyattD";
            }
        }
        #endregion

        #region Para Birimi
        private void ParaBirimiTapped(object sender, EventArgs e)
        {
            if (sort == "ParaBirimiD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.ParaBirimi).ToList();
                sort = "ParaBirimi";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.ParaBirimi).ToList();
                sort = "ParaBirimiD";
            }
        }
        #endregion

        #region Tüm Depolar
        private void TümDepolarTapped(object sender, EventArgs e)
        {
            if (sort == "TümDepolarD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.TumStokDurum).ToList();
                sort = "TümDepolar";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.TumStokDurum).ToList();
                sort = "TümDepolarD";
            }
        }
        #endregion

        #region Kalınlık
        private void KalinlikTapped(object sender, EventArgs e)
        {
            if (sort == "KalinlikD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Kalinlik).ToList();
                sort = "Kalinlik";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Kalinlik).ToList();
                sort = "KalinlikD";
            }
        }
        #endregion

        #region Cinsi
        private void CinsiTapped(object sender, EventArgs e)
        {
            if (sort == "CinsiD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Cinsi).ToList();
                sort = "Cinsi";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Cinsi).ToList();
                sort = "CinsiD";
            }
        }
        #endregion
        #region Ana Grup Kodu
        private void AnaGrupKoduTapped(object sender, EventArgs e)
        {
            if (sort == "AnaGrupKoduD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.AnaGrupKodu).ToList();
                sort = "AnaGrupKodu";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.AnaGrupKodu).ToList();
                sort = "AnaGrupKoduD";
            }
        }
        #endregion
        #region Ana Grup Adı
        private void AnaGrupAdıTapped(object sender, EventArgs e)
        {
            if (sort == "AnaGrupAdıD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.AnaGrupAdı).ToList();
                sort = "AnaGrupAdı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.AnaGrupAdı).ToList();
                sort = "AnaGrupAdıD";
            }
        }
        #endregion
        #region Alt Grup Kodu
        private void AltGrupKoduTapped(object sender, EventArgs e)
        {
            if (sort == "AltGrupKoduD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.AltGrupKodu).ToList();
                sort = "AltGrupKodu";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.AltGrupKodu).ToList();
                sort = "AltGrupKoduD";
            }
        }
        #endregion
        #region Alt Grup Adı
        private void AltGrupAdıTapped(object sender, EventArgs e)
        {
            if (sort == "AltGrupAdıD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.AltGrupAdı).ToList();
                sort = "AltGrupAdı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.AltGrupAdı).ToList();
                sort = "AltGrupAdıD";
            }
        }
        #endregion
    }
}
