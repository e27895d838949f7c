/*
 * Holds the sort-direction state for this page's columns and the record type for its rows. There
 * is one flag per column, and each starts true. The flags are static, so every instance of the
 * page shares the same values, and they keep their values beyond any single instance.
 */
using SQLite;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Xamarin.Forms.Xaml;
using DranoTor.Ortak;
using Syncfusion.XForms.Border;

namespace DranoTor.Patron.Patron1
{
	 public partial class SatisMiktarinaGoreEnCokSatilan : ContentPage

	 {

		  #region 'Öznitelikler'

		  //sütunların artan azalan olayları
		  private static bool isAscendingStokKodu = true;
		  private static bool isAscendingStokAdı = true;
		  private static bool isAscendingAnaGrupKodu = true;
		  private static bool isAscendingAnaGrupAdı = true;
		  private static bool isAscendingAltGrupKodu = true;
		  private static bool isAscendingAltGrupAdı = true;
		  private static bool isAscendingSatışFiyatı = true;
		  private static bool isAscendingToplamSatışMiktarı = true;
		  private static bool isAscendingToplamSatışDeğeri = true;

        public class JSON_SystemPatron_SatisMiktarinaGoreEnCokSatilan
        {
            public string StokKodu { get; set; }
            public string StokAdı { get; set; }
            public string AnaGrupAdı { get; set; }
            public string AltGrupAdı { get; set; }
            /// <summary>
            /// Prices, quantities and totals are held as strings, so comparing them as they stand
            /// is textual: "9" comes after "10".
            /// </summary>
            public string SatışFiyatı { get; set; }
            public string ToplamSatışMiktarı { get; set; }
            public string ToplamSatışDeğeri { get; set; }

        }

		  #endregion

	 }

}
