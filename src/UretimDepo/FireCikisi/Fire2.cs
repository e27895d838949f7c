/*
 * Builds the whole page in code: entry fields, lookup and action buttons, and a stock list,
 * stacked in a nine-row grid inside a scroll view, with control events wired to this class's
 * handlers.
 */
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.FireCikisi
{
    public partial class Fire2 : ContentPage
    {
        private Entry EntryEvrakTip, EntryEvrakNo, EntryBelge, EntryKaynak, EntryMasraf, Entry_kodu, EntryStokAdi, EntryPartiKodu, Entry_Miktar;
        private DatePicker Pckr_Tarih;
        /// <summary>
        /// Btn_temizle sits in the entry-button row and Btn_Temizle in the footer; the two names
        /// differ only by letter case.
        /// </summary>
        private SfButton BtnKaynakDepo, BtnMasraf, Btn_Stok_Sec, Btn_PartiKodu, Btn_temizle, Btn_Ekle, Btn_Temizle, Btn_Tamamla;
        private Picker PckrBirim;
        private SfBorder border2, border3, border5, border6;
        private ListView Liste_stoklar;

        private void InitializeComponent()
        {
            Title = "Fire Çıkış";
            BackgroundColor = Color.FromHex("#EEEEEE");

            Entry NewEntry(string placeholder)
            {
                return new Entry { Placeholder = placeholder, FontSize = 15, TextColor = Color.Gray };
            }

            SfTextInputLayout NewInputLayout(View input, int column, Thickness padding)
            {
                var layout = new SfTextInputLayout
                {
                    Padding = padding,
                    FocusedColor = Color.White,
                    UnfocusedColor = Color.White,
                    ContainerType = ContainerType.Filled,
                    OutlineCornerRadius = 7,
                    ContainerBackgroundColor = Color.White,
                    InputView = input
                };
                Grid.SetColumn(layout, column);
                return layout;
            }

            SfButton NewLookupButton()
            {
                return new SfButton
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    TextColor = Color.White,
                    Text = "?",
                    WidthRequest = 50,
                    HeightRequest = 50,
                    CornerRadius = new Thickness(10),
                    BackgroundColor = Color.FromHex("#0396D4"),
                    BorderWidth = 3,
                    BorderColor = Color.White
                };
            }

            SfButton NewActionButton(string text, string color, int column)
            {
                var button = new SfButton
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    TextColor = Color.White,
                    Text = text,
                    CornerRadius = new Thickness(8),
                    BackgroundColor = Color.FromHex(color)
                };
                Grid.SetColumn(button, column);
                return button;
            }

            Grid NewHeaderCell(string text, int column, Thickness margin)
            {
                var cell = new Grid();
                Grid.SetColumn(cell, column);
                cell.Children.Add(new Label
                {
                    Text = text,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 15,
                    Margin = margin,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                });
                return cell;
            }

            SfBorder NewListBorder(int row)
            {
                var border = new SfBorder
                {
                    CornerRadius = new Thickness(7),
                    BorderColor = Color.FromHex("#DDDDDD"),
                    BorderWidth = 1,
                    BackgroundColor = Color.White
                };
                Grid.SetRow(border, row);
                return border;
            }

            var fieldPadding = new Thickness(0, -5, 0, 0);

            // Document header: series, number, document no and date
            EntryEvrakTip = NewEntry("Seri");
            EntryEvrakTip.IsEnabled = false;
            EntryEvrakNo = NewEntry("No");
            EntryEvrakNo.IsEnabled = false;
            EntryBelge = NewEntry("Belge No");

            Pckr_Tarih = new DatePicker { BackgroundColor = Color.White, FontSize = 15, TextColor = Color.Gray };
            Pckr_Tarih.DateSelected += Pckr_Tarih_DateSelected;

            var dateLayout = NewInputLayout(Pckr_Tarih, 3, fieldPadding);
            dateLayout.TrailingViewPosition = ViewPosition.Inside;
            dateLayout.TrailingView = new Label { Text = "🗓", FontSize = 15, TextColor = Color.Gray };

            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.Children.Add(NewInputLayout(EntryEvrakTip, 0, fieldPadding));
            headerGrid.Children.Add(NewInputLayout(EntryEvrakNo, 1, fieldPadding));
            headerGrid.Children.Add(NewInputLayout(EntryBelge, 2, fieldPadding));
            headerGrid.Children.Add(dateLayout);

            // Source warehouse and cost centre
            BtnKaynakDepo = NewLookupButton();
            EntryKaynak = NewEntry("Kaynak Depo");
            var sourceLayout = NewInputLayout(EntryKaynak, 0, fieldPadding);
            sourceLayout.TrailingViewPosition = ViewPosition.Inside;
            sourceLayout.TrailingView = BtnKaynakDepo;

            BtnMasraf = NewLookupButton();
            EntryMasraf = NewEntry("Masraf");
            var costLayout = NewInputLayout(EntryMasraf, 1, fieldPadding);
            costLayout.TrailingViewPosition = ViewPosition.Inside;
            costLayout.TrailingView = BtnMasraf;

            var warehouseGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };
            Grid.SetRow(warehouseGrid, 1);
            warehouseGrid.Children.Add(sourceLayout);
            warehouseGrid.Children.Add(costLayout);

            // Barcode entry and camera scan
            Btn_Stok_Sec = NewLookupButton();
            Entry_kodu = NewEntry("Barkodu");
            Entry_kodu.Completed += Entry_kodu_Completed;
            var barcodeLayout = NewInputLayout(Entry_kodu, 0, fieldPadding);
            barcodeLayout.TrailingViewPosition = ViewPosition.Inside;
            barcodeLayout.TrailingView = Btn_Stok_Sec;

            var scanImage = new Image { Source = "barkod2", Aspect = Aspect.AspectFit, BackgroundColor = Color.White };
            var scanTap = new TapGestureRecognizer();
            scanTap.Tapped += TapGestureRecognizer_Tapped;
            scanImage.GestureRecognizers.Add(scanTap);

            border3 = new SfBorder
            {
                BorderColor = Color.White,
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderWidth = 1,
                Content = scanImage
            };
            Grid.SetColumn(border3, 1);

            var barcodeGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(barcodeGrid, 2);
            barcodeGrid.Children.Add(barcodeLayout);
            barcodeGrid.Children.Add(border3);

            // Stock name and batch
            EntryStokAdi = NewEntry("Stok Adı");

            Btn_PartiKodu = NewLookupButton();
            EntryPartiKodu = NewEntry("Parti-Lot");
            var batchLayout = NewInputLayout(EntryPartiKodu, 1, new Thickness(0));
            batchLayout.TrailingViewPosition = ViewPosition.Inside;
            batchLayout.TrailingView = Btn_PartiKodu;

            var stockGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(stockGrid, 3);
            stockGrid.Children.Add(NewInputLayout(EntryStokAdi, 0, fieldPadding));
            stockGrid.Children.Add(batchLayout);

            // Quantity and unit
            Entry_Miktar = NewEntry("Miktar");
            Entry_Miktar.Keyboard = Keyboard.Numeric;

            PckrBirim = new Picker { FontSize = 15, TextColor = Color.Gray, BackgroundColor = Color.White };
            Grid.SetColumn(PckrBirim, 1);
            PckrBirim.SelectedIndexChanged += PckrBirim_SelectedIndexChanged;

            border2 = new SfBorder
            {
                Margin = new Thickness(0, 5, 0, 0),
                CornerRadius = new Thickness(7),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = PckrBirim
            };
            Grid.SetColumn(border2, 1);

            var quantityGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(quantityGrid, 4);
            quantityGrid.Children.Add(NewInputLayout(Entry_Miktar, 0, fieldPadding));
            quantityGrid.Children.Add(border2);

            // Clear and add buttons
            Btn_temizle = NewActionButton("Temizle", "#E99C1C", 0);
            Btn_Ekle = NewActionButton("Ekle", "#1BBC9B", 1);

            var entryButtonsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(entryButtonsGrid, 5);
            entryButtonsGrid.Children.Add(Btn_temizle);
            entryButtonsGrid.Children.Add(Btn_Ekle);

            // List header
            var listHeaderGrid = new Grid
            {
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            listHeaderGrid.Children.Add(NewHeaderCell("Stok Adı", 0, new Thickness(5, 0, 0, 0)));
            listHeaderGrid.Children.Add(NewHeaderCell("Miktar", 1, new Thickness(0)));
            listHeaderGrid.Children.Add(NewHeaderCell("Birim", 2, new Thickness(0)));

            border5 = NewListBorder(6);
            border5.Content = listHeaderGrid;

            // Stock list
            Liste_stoklar = new ListView { SeparatorColor = Color.Black, BackgroundColor = Color.White };
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;

            var listGrid = new Grid();
            Grid.SetRow(listGrid, 7);
            listGrid.Children.Add(Liste_stoklar);

            border6 = NewListBorder(7);
            border6.Content = listGrid;

            // Clear and complete buttons
            Btn_Temizle = NewActionButton("Temizle", "#E99C1C", 0);
            Btn_Tamamla = NewActionButton("Tamamla", "#1BBC9B", 1);

            var footerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(footerGrid, 8);
            footerGrid.Children.Add(Btn_Temizle);
            footerGrid.Children.Add(Btn_Tamamla);

            var formGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = 270 },
                    new RowDefinition { Height = 50 }
                }
            };
            formGrid.Children.Add(headerGrid);
            formGrid.Children.Add(warehouseGrid);
            formGrid.Children.Add(barcodeGrid);
            formGrid.Children.Add(stockGrid);
            formGrid.Children.Add(quantityGrid);
            formGrid.Children.Add(entryButtonsGrid);
            formGrid.Children.Add(border5);
            formGrid.Children.Add(border6);
            formGrid.Children.Add(footerGrid);

            var innerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            innerStack.Children.Add(formGrid);

            var margin = new OnPlatformOrientationThickness
            {
                PhonePortrait = new Thickness(20, 10, 20, 0),
                PhoneLandscape = new Thickness(150, 0),
                TabletPortrait = new Thickness(50, 10, 50, 0),
                TabletLandscape = new Thickness(50, 10, 50, 0),
                Desktop = new Thickness(30)
            };

            var outerStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            outerStack.Margin = (Thickness)((IMarkupExtension)margin).ProvideValue(null);
            outerStack.Children.Add(innerStack);

            var pageGrid = new Grid();
            pageGrid.Children.Add(outerStack);

            Content = new ScrollView { Content = pageGrid };
        }
    }
}
