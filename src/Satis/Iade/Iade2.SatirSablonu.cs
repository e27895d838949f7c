/*
 * Builds the row template for a stock list, where each row is a four-column grid of small gray
 * labels bound to name, quantity, unit and a total, with the name column twice as wide; the static
 * constructor sets the page's shared stock fields to empty values.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using System.Collections;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.Iade
{
	public partial class Iade2 : ContentPage
	{
		/// <summary>
		/// Runs once, before Iade2 is first used, so these static fields are shared by every page
		/// instance and are not reset when another page opens.
		/// </summary>
		static Iade2()
		{
			stok_bilgileri = new ArrayList();
			liste_adet_tutar = 0;
			toplamvergi = 0;
			liste_satir_vergi = 0;
			Text_stok_degeri = "";
			StokKodu = "";
			PartiKodu = "";
			Barkod = "";
		}

		private static DataTemplate StokSatirSablonu()
		{
			// The factory runs for each created cell, so each row gets its own labels.
			return new DataTemplate(() =>
			{
				return new ViewCell
				{
					View = new Grid()
					{
						ColumnDefinitions =
						{
							new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) },
							new ColumnDefinition() { Width = GridLength.Star },
							new ColumnDefinition() { Width = GridLength.Star },
							new ColumnDefinition() { Width = GridLength.Star },
						},
						Children =
						{
							StokHucresi(0, "StokAdi", new Thickness(5,0,0,0)),
							StokHucresi(1, "Miktar", new Thickness(0)),
							StokHucresi(2, "BirimAdi", new Thickness(0)),
							StokHucresi(3, "listedeki_satir_sayisi_toplam_tutar", new Thickness(0,0,5,0)),
						}
					}
				};
			});
		}

		private static Grid StokHucresi(int sutun, string yol, Thickness kenar)
		{
			Label etiket = new Label { FontSize = 10, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, Margin = kenar, TextColor = Color.Gray };
			// The path must match a property name on the row's item; if it doesn't, the label
			// stays empty and no error is raised.
			etiket.SetBinding(Label.TextProperty, yol);

			Grid hucre = new Grid() { Children = { etiket } };
			// The column is set on the wrapper grid, which is what the row grid places.
			Grid.SetColumn(hucre, sutun);
			return hucre;
		}
	}
}
