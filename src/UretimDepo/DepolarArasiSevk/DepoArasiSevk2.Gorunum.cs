/*
 * Builds the whole stock transfer page in code: a fixed-height, nine-row form grid holding the
 * document header, the date and depot lookups, barcode entry, item, quantity and unit inputs, line
 * buttons, a list header and the list of queued lines. Small static factory helpers create the
 * entries, input layouts, buttons, header cells and borders with shared styling, and each one sets
 * its own grid column or row, so callers only add the returned view. Every control field is null
 * until InitializeComponent runs, so the handler wiring and list binding in the constructor must
 * come after that call.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;

namespace DranoTor.UretimDepo.DepolarArasiSevk
{
    public partial class DepoArasiSevk2 : ContentPage
    {
        /// <summary>
        /// EntryEvrakTip and EntryEvrakNo are disabled below, so the user cannot type them, yet
        /// both are required before a line is added or the document is completed.
        /// </summary>
        private Entry EntryEvrakTip, EntryEvrakNo, EntryBelge, EntryKaynak, EntryHedefDepo, Entry_kodu, EntryStokAdi, EntryPartiKodu, Entry_Miktar;
        private DatePicker Pckr_Tarih;
        /// <summary>
        /// Btn_temizle and Btn_Temizle differ only in case: the first sits in row 5 beside Ekle,
        /// and the second sits in row 8 beside Tamamla.
        /// </summary>
        private SfButton BtnKaynakDepo, BtnHedefDepo, Btn_Stok_Sec, Btn_PartiKodu, Btn_temizle, Btn_Ekle, Btn_Temizle, Btn_Tamamla;
        private Picker PckrBirim;
        /// <summary>
        /// border2 wraps the unit picker, border3 the barcode image, border5 the list header and
        /// border6 the list itself.
        /// </summary>
        private SfBorder border2, border3, border5, border6;
        private ListView Liste_stoklar;

        /// <summary>
        /// These colours are shared by the helpers below: the lookup colour for the "?" buttons,
        /// clear for both Temizle buttons, confirm for Ekle and Tamamla, and the header border
        /// colour for both list borders.
        /// </summary>
        private static readonly Color LookupButtonColor = Color.FromRgb(3, 150, 212);
        private static readonly Color ClearButtonColor = Color.FromRgb(233, 156, 28);
        private static readonly Color ConfirmButtonColor = Color.FromRgb(27, 188, 155);
        private static readonly Color HeaderBorderColor = Color.FromRgb(221, 221, 221);

        public DepoArasiSevk2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole page in code, so it replaces any XAML-generated InitializeComponent. It
        /// creates a nine-row grid whose row indexes must match the Grid.SetRow calls: rows 0-6 are
        /// 50 high, row 7 (the line list) is 270 and row 8 holds the final buttons.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Depolar Arası Sevk";
            BackgroundColor = Color.FromRgb(238, 238, 238);

            var formGrid = new Grid();
            foreach (double height in new double[] { 50, 50, 50, 50, 50, 50, 50, 270, 50 })
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            }

            // Document series, number and reference number
            var documentGrid = CreateColumnGrid(1, 1, 1);
            Grid.SetRow(documentGrid, 0);
            EntryEvrakTip = CreateEntry("Seri");
            EntryEvrakTip.IsEnabled = false;
            documentGrid.Children.Add(CreateInputLayout(0, EntryEvrakTip));
            EntryEvrakNo = CreateEntry("No");
            EntryEvrakNo.IsEnabled = false;
            documentGrid.Children.Add(CreateInputLayout(1, EntryEvrakNo));
            EntryBelge = CreateEntry("Belge No");
            documentGrid.Children.Add(CreateInputLayout(2, EntryBelge));
            formGrid.Children.Add(documentGrid);

            // Date, source and target warehouse
            var warehouseGrid = CreateColumnGrid(1, 1, 1);
            Grid.SetRow(warehouseGrid, 1);
            var calendarLabel = new Label
            {
                Text = "🗓",
                FontSize = 15,
                TextColor = Color.Gray
            };
            Pckr_Tarih = new DatePicker
            {
                BackgroundColor = Color.White,
                FontSize = 12,
                TextColor = Color.Gray
            };
            Pckr_Tarih.DateSelected += Pckr_Tarih_DateSelected;
            warehouseGrid.Children.Add(CreateInputLayout(0, Pckr_Tarih, calendarLabel));
            BtnKaynakDepo = CreateLookupButton();
            EntryKaynak = CreateEntry("Kaynak Depo");
            warehouseGrid.Children.Add(CreateInputLayout(1, EntryKaynak, BtnKaynakDepo));
            BtnHedefDepo = CreateLookupButton();
            EntryHedefDepo = CreateEntry("Hedef Depo");
            warehouseGrid.Children.Add(CreateInputLayout(2, EntryHedefDepo, BtnHedefDepo));
            formGrid.Children.Add(warehouseGrid);

            // Barcode entry and camera scan
            var barcodeGrid = CreateColumnGrid(4, 1);
            Grid.SetRow(barcodeGrid, 2);
            Btn_Stok_Sec = CreateLookupButton();
            Entry_kodu = CreateEntry("Barkodu");
            Entry_kodu.Completed += Entry_kodu_Completed;
            barcodeGrid.Children.Add(CreateInputLayout(0, Entry_kodu, Btn_Stok_Sec));
            var barcodeImage = new Image
            {
                Source = ImageSource.FromFile("barkod2"),
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.White
            };
            var barcodeTap = new TapGestureRecognizer();
            barcodeTap.Tapped += TapGestureRecognizer_Tapped;
            barcodeImage.GestureRecognizers.Add(barcodeTap);
            border3 = new SfBorder
            {
                BorderColor = Color.White,
                Margin = new Thickness(0, 10, 0, 0),
                CornerRadius = new Thickness(7),
                BorderWidth = 1,
                Content = barcodeImage
            };
            Grid.SetColumn(border3, 1);
            barcodeGrid.Children.Add(border3);
            formGrid.Children.Add(barcodeGrid);

            // Item name and lot
            var itemGrid = CreateColumnGrid(1, 1);
            Grid.SetRow(itemGrid, 3);
            EntryStokAdi = CreateEntry("Stok Adı");
            itemGrid.Children.Add(CreateInputLayout(0, EntryStokAdi));
            Btn_PartiKodu = CreateLookupButton();
            EntryPartiKodu = CreateEntry("Parti-Lot");
            itemGrid.Children.Add(CreateInputLayout(1, EntryPartiKodu, Btn_PartiKodu));
            formGrid.Children.Add(itemGrid);

            // Quantity and unit
            var quantityGrid = CreateColumnGrid(1, 1);
            Grid.SetRow(quantityGrid, 4);
            Entry_Miktar = CreateEntry("Miktar");
            Entry_Miktar.Keyboard = Keyboard.Numeric;
            quantityGrid.Children.Add(CreateInputLayout(0, Entry_Miktar));
            PckrBirim = new Picker
            {
                FontSize = 15,
                TextColor = Color.Gray,
                BackgroundColor = Color.White
            };
            Grid.SetColumn(PckrBirim, 1);
            PckrBirim.SelectedIndexChanged += PckrBirim_SelectedIndexChanged;
            border2 = new SfBorder
            {
                Margin = new Thickness(0, 10, 0, 0),
                CornerRadius = new Thickness(7),
                BorderColor = Color.White,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = PckrBirim
            };
            Grid.SetColumn(border2, 1);
            quantityGrid.Children.Add(border2);
            formGrid.Children.Add(quantityGrid);

            // Clear and add line buttons
            var lineButtonGrid = CreateColumnGrid(1, 1);
            Grid.SetRow(lineButtonGrid, 5);
            Btn_temizle = CreateActionButton("Temizle", ClearButtonColor, 0, new Thickness(0, 5, 0, 0));
            lineButtonGrid.Children.Add(Btn_temizle);
            Btn_Ekle = CreateActionButton("Ekle", ConfirmButtonColor, 1, new Thickness(0, 5, 0, 0));
            lineButtonGrid.Children.Add(Btn_Ekle);
            formGrid.Children.Add(lineButtonGrid);

            // List header
            var headerGrid = CreateColumnGrid(4, 1, 1);
            headerGrid.BackgroundColor = Color.White;
            headerGrid.Children.Add(CreateHeaderCell("Stok Adı", 0, new Thickness(5, 0, 0, 0)));
            headerGrid.Children.Add(CreateHeaderCell("Miktar", 1, new Thickness(0)));
            headerGrid.Children.Add(CreateHeaderCell("Birim", 2, new Thickness(0)));
            border5 = CreateListBorder(6, headerGrid);
            formGrid.Children.Add(border5);

            // Line list
            Liste_stoklar = new ListView
            {
                SeparatorColor = Color.Black,
                BackgroundColor = Color.White
            };
            Liste_stoklar.ItemTemplate = StokSatiriSablonu();
            Liste_stoklar.ItemTapped += Liste_stoklar_ItemTapped;
            var listGrid = new Grid();
            Grid.SetRow(listGrid, 7);
            listGrid.Children.Add(Liste_stoklar);
            border6 = CreateListBorder(7, listGrid);
            formGrid.Children.Add(border6);

            // Clear and complete buttons
            var completeButtonGrid = CreateColumnGrid(1, 1);
            Grid.SetRow(completeButtonGrid, 8);
            Btn_Temizle = CreateActionButton("Temizle", ClearButtonColor, 0, new Thickness(0));
            completeButtonGrid.Children.Add(Btn_Temizle);
            Btn_Tamamla = CreateActionButton("Tamamla", ConfirmButtonColor, 1, new Thickness(0, 5, 0, 0));
            completeButtonGrid.Children.Add(Btn_Tamamla);
            formGrid.Children.Add(completeButtonGrid);

            var innerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 2,
                VerticalOptions = LayoutOptions.Start
            };
            innerStack.Children.Add(formGrid);

            var outerStack = new StackLayout
            {
                Margin = GetPageMargin(),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
            };
            outerStack.Children.Add(innerStack);

            var rootGrid = new Grid();
            rootGrid.Children.Add(outerStack);

            Content = new ScrollView { Content = rootGrid };
        }

        private static Thickness GetPageMargin()
        {
            // The orientation is read once, when the page is built, so rotating the device
            // afterwards does not change the margin.
            bool landscape = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Landscape;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    // A phone in landscape gets 150 on the left and right and no top margin, which
                    // keeps the fixed-height form narrow.
                    return landscape ? new Thickness(150, 0) : new Thickness(20, 10, 20, 0);
                case TargetIdiom.Tablet:
                    // A tablet gets the same margin in either orientation: 50 on the left and
                    // right, 10 on top and none at the bottom.
                    return new Thickness(50, 10, 50, 0);
                // Any other idiom, such as desktop, gets 30 on every side.
                default:
                    return new Thickness(30);
            }
        }

        /// <summary>
        /// Each value becomes a star-sized column, so (4, 1) gives the first column four fifths of
        /// the width.
        /// </summary>
        private static Grid CreateColumnGrid(params double[] starWidths)
        {
            var grid = new Grid();
            // No row definitions are added, so each of these grids has a single row and every
            // child sits in row 0.
            foreach (double width in starWidths)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }
            return grid;
        }

        private static Entry CreateEntry(string placeholder)
        {
            return new Entry
            {
                Placeholder = placeholder,
                FontSize = 15,
                TextColor = Color.Gray
            };
        }

        /// <summary>
        /// The trailing view is only set when one is passed, so inputs without a lookup button get
        /// no trailing slot at all.
        /// </summary>
        private static SfTextInputLayout CreateInputLayout(int column, View inputView, View trailingView = null)
        {
            // The focused and unfocused colours are both white, so the filled container looks the
            // same whether or not it has focus.
            var layout = new SfTextInputLayout
            {
                Padding = new Thickness(0),
                FocusedColor = Color.White,
                UnfocusedColor = Color.White,
                ContainerType = ContainerType.Filled,
                OutlineCornerRadius = 7,
                ContainerBackgroundColor = Color.White,
                InputView = inputView
            };
            if (trailingView != null)
            {
                // Inside places the lookup button within the white container, next to the text.
                layout.TrailingViewPosition = ViewPosition.Inside;
                layout.TrailingView = trailingView;
            }
            // Sets the column on the returned layout, not on the input view, because the layout is
            // what gets added to the grid.
            Grid.SetColumn(layout, column);
            return layout;
        }

        private static SfButton CreateLookupButton()
        {
            // The fixed 50 by 50 size matches the 50-high form rows the lookup buttons sit in.
            return new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.White,
                Text = "?",
                WidthRequest = 50,
                HeightRequest = 50,
                CornerRadius = new Thickness(10),
                BackgroundColor = LookupButtonColor,
                BorderWidth = 3,
                BorderColor = Color.White
            };
        }

        private static SfButton CreateActionButton(string text, Color color, int column, Thickness margin)
        {
            // Each caller passes its own margin: Btn_Temizle gets none, and the other three get 5
            // on top.
            var button = new SfButton
            {
                FontAttributes = FontAttributes.Bold,
                Margin = margin,
                FontSize = 18,
                TextColor = Color.White,
                Text = text,
                CornerRadius = new Thickness(8),
                BackgroundColor = color
            };
            // Only the column is set here. Callers add the button to a single-row grid, so no row
            // is needed.
            Grid.SetColumn(button, column);
            return button;
        }

        private static Grid CreateHeaderCell(string text, int column, Thickness margin)
        {
            // Header cells use the same layout as StokHucresi, but with fixed text at size 15 and
            // no binding.
            var label = new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15,
                Margin = margin,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Gray
            };
            var cell = new Grid();
            Grid.SetColumn(cell, column);
            cell.Children.Add(label);
            return cell;
        }

        private static SfBorder CreateListBorder(int row, View content)
        {
            var border = new SfBorder
            {
                CornerRadius = new Thickness(7),
                BorderColor = HeaderBorderColor,
                BorderWidth = 1,
                BackgroundColor = Color.White,
                Content = content
            };
            // The row is set on the border, which wraps the content and is added to the form grid
            // in its place.
            Grid.SetRow(border, row);
            return border;
        }

        /// <summary>
        /// Each row has three columns in a 4:1:1 width ratio, showing stock name, quantity and unit
        /// name.
        /// </summary>
        private DataTemplate StokSatiriSablonu()
        {
            // The factory runs once for each cell the list creates, so every row gets its own grid
            // and labels.
            return new DataTemplate(() =>
            {
                var satirGrid = new Grid();
                // This 4:1:1 ratio matches the header grid built with CreateColumnGrid(4, 1, 1),
                // so the columns line up under their headings.
                satirGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                satirGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                satirGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                satirGrid.Children.Add(StokHucresi(0, "StokAdi", new Thickness(5, 0, 0, 0)));
                satirGrid.Children.Add(StokHucresi(1, "Miktar", new Thickness(0)));
                satirGrid.Children.Add(StokHucresi(2, "BirimAdi", new Thickness(0)));

                return new ViewCell { View = satirGrid };
            });
        }

        /// <summary>
        /// Builds one cell: a small grey label bound to the given property, wrapped in a grid
        /// placed in the given column.
        /// </summary>
        private static Grid StokHucresi(int sutun, string alan, Thickness kenarBosluk)
        {
            var etiket = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = kenarBosluk,
                TextColor = Color.Gray
            };
            // The path is resolved against the row's list item, which becomes the cell's binding
            // context.
            etiket.SetBinding(Label.TextProperty, alan);

            var hucre = new Grid();
            // The column is set on the wrapping grid, because that grid, not the label, is what
            // gets added to the row grid.
            Grid.SetColumn(hucre, sutun);
            hucre.Children.Add(etiket);
            return hucre;
        }
    }
}
