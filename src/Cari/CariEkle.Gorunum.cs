/*
 * Builds a data-entry page entirely in code: a title bar with a tappable image, a single-column
 * form of fifteen 50-unit rows of text entries and pickers, and a bottom row of three action
 * buttons. InitializeComponent composes the layout from small factory helpers that create and
 * style each control. SatirEkle places each control into its grid row, and a SizeChanged handler
 * recomputes the outer margin from KenarBoslugu whenever the page resizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Cari
{
    public partial class CariEkle : ContentPage
    {
		#region Kontroller
		private Image HizliErisim;
		private Entry Entry_kodu;
		private Entry Entry_adi;
		private SfButton BtnListele_VergiDairesi;
		private Entry EntryVergiDairesi;
		private Entry EntryVergiDaireNo;
		private Picker PckrCariTip;
		private Entry Entry_telefon;
		private Entry Entry_eposta;
		private Picker PckrBolge;
		private Picker PckrGrup;
		private Picker PckrPlasiyer;
		private SfButton BtnListele_Ulke;
		private Entry EntryUlke;
		private SfButton BtnListele_Il;
		private Entry EntryIl;
		private SfButton BtnListele_Ilce;
		private Entry EntryIlce;
		private Entry Entry_postakodu;
		private Entry Entry_adres;
		private SfButton Btn_Cikis;
		private SfButton BtnTemizle;
		private SfButton Btn_ileri;
		#endregion
		#region Sayfa Düzeni
		/// <summary>
		/// Only the code and name entries are bound (to CARIKODU and CARIADI), so only those two
		/// follow the page's BindingContext. The other fields are just kept as members. The form
		/// grid gets 16 rows: rows 0–14 for fields and row 15 for buttons, so adding a field needs
		/// another row definition.
		/// </summary>
		private void InitializeComponent()
		{
			Title = "Cari Ekleme";
			BackgroundColor = Color.FromHex("#EEEEEE");

			var baslikIzgarasi = new Grid
			{
				Margin = new Thickness(0, 0, 0, 0),
				Padding = new Thickness(0, 0, 0, 0)
			};
			baslikIzgarasi.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			baslikIzgarasi.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			var baslik = new Label
			{
				Text = "Cari Ekleme",
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.White,
				FontAttributes = FontAttributes.Bold
			};
			Grid.SetColumn(baslik, 0);
			baslikIzgarasi.Children.Add(baslik);
			HizliErisim = new Image
			{
				ClassId = "BOS",
				Source = "BOS.png",
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.End
			};
			var hizliErisimDokunma = new TapGestureRecognizer();
			hizliErisimDokunma.Tapped += TapGestureRecognizer_Tapped_HizliErisim;
			HizliErisim.GestureRecognizers.Add(hizliErisimDokunma);
			Grid.SetColumn(HizliErisim, 1);
			baslikIzgarasi.Children.Add(HizliErisim);
			NavigationPage.SetTitleView(this, baslikIzgarasi);

			var formIzgarasi = new Grid();
			for (int satir = 0; satir < 16; satir++)
			{
				formIzgarasi.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			}

			Entry_kodu = YeniGiris("Cari Kod");
			Entry_kodu.SetBinding(Entry.TextProperty, "CARIKODU");
			SatirEkle(formIzgarasi, 0, YeniGirisAlani(Entry_kodu, Color.White));

			Entry_adi = YeniGiris("Cari Adı");
			Entry_adi.SetBinding(Entry.TextProperty, "CARIADI");
			SatirEkle(formIzgarasi, 1, YeniGirisAlani(Entry_adi, Color.White));

			EntryVergiDairesi = YeniGiris("Vergi Dairesi");
			BtnListele_VergiDairesi = YeniListeButonu();
			SatirEkle(formIzgarasi, 2, YeniButonluGirisAlani(EntryVergiDairesi, BtnListele_VergiDairesi));

			EntryVergiDaireNo = YeniGiris("Vergi Daire No");
			SatirEkle(formIzgarasi, 3, YeniGirisAlani(EntryVergiDaireNo, Color.Gray));

			PckrCariTip = YeniSecici();
			PckrCariTip.SelectedIndexChanged += PckrCariTip_SelectedIndexChanged;
			SatirEkle(formIzgarasi, 4, YeniSeciciAlani(PckrCariTip, "Cari Tip"));

			Entry_telefon = YeniGiris("Telefon");
			SatirEkle(formIzgarasi, 5, YeniGirisAlani(Entry_telefon, Color.Gray));

			Entry_eposta = YeniGiris("E-Posta");
			SatirEkle(formIzgarasi, 6, YeniGirisAlani(Entry_eposta, Color.Gray));

			PckrBolge = YeniSecici();
			PckrBolge.SelectedIndexChanged += PckrBolge_SelectedIndexChanged;
			SatirEkle(formIzgarasi, 7, YeniSeciciAlani(PckrBolge, "Bölge"));

			PckrGrup = YeniSecici();
			PckrGrup.SelectedIndexChanged += PckrGrup_SelectedIndexChanged;
			SatirEkle(formIzgarasi, 8, YeniSeciciAlani(PckrGrup, "Grup"));

			PckrPlasiyer = YeniSecici();
			PckrPlasiyer.SelectedIndexChanged += PckrPlasiyer_SelectedIndexChanged;
			SatirEkle(formIzgarasi, 9, YeniSeciciAlani(PckrPlasiyer, "Plasiyer"));

			EntryUlke = YeniGiris("Ülke");
			BtnListele_Ulke = YeniListeButonu();
			SatirEkle(formIzgarasi, 10, YeniButonluGirisAlani(EntryUlke, BtnListele_Ulke));

			EntryIl = YeniGiris("İl");
			BtnListele_Il = YeniListeButonu();
			SatirEkle(formIzgarasi, 11, YeniButonluGirisAlani(EntryIl, BtnListele_Il));

			EntryIlce = YeniGiris("İlçe");
			BtnListele_Ilce = YeniListeButonu();
			SatirEkle(formIzgarasi, 12, YeniButonluGirisAlani(EntryIlce, BtnListele_Ilce));

			Entry_postakodu = YeniGiris("Posta Kodu");
			SatirEkle(formIzgarasi, 13, YeniGirisAlani(Entry_postakodu, Color.Gray));

			Entry_adres = YeniGiris("Adres");
			SatirEkle(formIzgarasi, 14, YeniGirisAlani(Entry_adres, Color.Gray));

			var butonIzgarasi = new Grid { Margin = new Thickness(0, 5, 0, 0) };
			butonIzgarasi.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			butonIzgarasi.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			butonIzgarasi.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			Btn_Cikis = YeniIslemButonu("Çıkış", "#E56574");
			Grid.SetColumn(Btn_Cikis, 0);
			butonIzgarasi.Children.Add(Btn_Cikis);
			BtnTemizle = YeniIslemButonu("Temizle", "#E99C1C");
			Grid.SetColumn(BtnTemizle, 1);
			butonIzgarasi.Children.Add(BtnTemizle);
			Btn_ileri = YeniIslemButonu("Kaydet", "#1BBC9B");
			Grid.SetColumn(Btn_ileri, 2);
			butonIzgarasi.Children.Add(Btn_ileri);
			Grid.SetRow(butonIzgarasi, 15);
			formIzgarasi.Children.Add(butonIzgarasi);

			var ortaYigin = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Spacing = 2,
				VerticalOptions = LayoutOptions.Start
			};
			ortaYigin.Children.Add(formIzgarasi);

			var icerikYigini = new StackLayout
			{
				Margin = KenarBoslugu(false),
				Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = Device.RuntimePlatform == Device.UWP ? 350 : -1
			};
			icerikYigini.Children.Add(ortaYigin);
			SizeChanged += (s, e) => icerikYigini.Margin = KenarBoslugu(Width > Height);

			var disIzgara = new Grid();
			disIzgara.Children.Add(icerikYigini);
			Content = new ScrollView { Content = disIzgara };
		}

		/// <summary>
		/// The landscape flag matters only on phones: a landscape phone gets 150 units left and
		/// right with no top gap, while portrait gets 20,10,20,0. Tablets and desktops ignore it.
		/// </summary>
		private static Thickness KenarBoslugu(bool yatay)
		{
			switch (Device.Idiom)
			{
				case TargetIdiom.Phone:
					return yatay ? new Thickness(150, 0) : new Thickness(20, 10, 20, 0);
				case TargetIdiom.Tablet:
					return new Thickness(50, 10, 50, 0);
				case TargetIdiom.Desktop:
					return new Thickness(30);
				default:
					return new Thickness(0);
			}
		}

		private static Entry YeniGiris(string yerTutucu)
		{
			return new Entry
			{
				Placeholder = yerTutucu,
				FontSize = 15,
				TextColor = Color.Gray
			};
		}

		private static SfTextInputLayout YeniGirisAlani(View girdi, Color odakRengi)
		{
			return new SfTextInputLayout
			{
				FocusedColor = odakRengi,
				UnfocusedColor = Color.White,
				ContainerType = ContainerType.Filled,
				OutlineCornerRadius = 7,
				ContainerBackgroundColor = Color.White,
				InputView = girdi
			};
		}

		/// <summary>
		/// The -5 top padding pulls the field up to make room for the 30-high list button, placed
		/// as the field's trailing view.
		/// </summary>
		private static SfTextInputLayout YeniButonluGirisAlani(Entry girdi, SfButton buton)
		{
			var alan = YeniGirisAlani(girdi, Color.White);
			Grid.SetColumn(alan, 0);
			alan.Padding = new Thickness(0, -5, 0, 0);
			alan.TrailingView = buton;
			return alan;
		}

		/// <summary>
		/// The label text sits inside the field's right end at a fixed width of 100, naming the
		/// picker's content.
		/// </summary>
		private static SfTextInputLayout YeniSeciciAlani(Picker secici, string etiket)
		{
			var alan = YeniGirisAlani(secici, Color.White);
			Grid.SetColumn(alan, 0);
			alan.TrailingViewPosition = ViewPosition.Inside;
			alan.TrailingView = new Label
			{
				Text = etiket,
				FontSize = 15,
				TextColor = Color.Gray,
				WidthRequest = 100
			};
			return alan;
		}

		private static Picker YeniSecici()
		{
			return new Picker
			{
				BackgroundColor = Color.White,
				FontSize = 15,
				TextColor = Color.Gray
			};
		}

		private static SfButton YeniListeButonu()
		{
			return new SfButton
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 9,
				TextColor = Color.White,
				Text = "?",
				WidthRequest = 50,
				HeightRequest = 30,
				CornerRadius = new Thickness(10),
				BackgroundColor = Color.FromHex("#0396D4"),
				BorderColor = Color.White
			};
		}

		private static SfButton YeniIslemButonu(string metin, string renk)
		{
			return new SfButton
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 18,
				TextColor = Color.White,
				Text = metin,
				CornerRadius = new Thickness(8),
				BackgroundColor = Color.FromHex(renk)
			};
		}

		/// <summary>
		/// Each field gets its own one-cell wrapper grid, so the row is set on the wrapper and the
		/// field keeps its own column setting.
		/// </summary>
		private static void SatirEkle(Grid izgara, int satir, View alan)
		{
			var satirIzgarasi = new Grid();
			Grid.SetRow(satirIzgarasi, satir);
			satirIzgarasi.Children.Add(alan);
			izgara.Children.Add(satirIzgarasi);
		}
		#endregion
    }
}
