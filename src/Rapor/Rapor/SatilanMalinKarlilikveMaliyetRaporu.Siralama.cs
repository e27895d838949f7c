/*
 * Adds nine static boolean flags to the partial page class, each starting at true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
	public partial class SatilanMalinKarlilikveMaliyetRaporu : ContentPage
	{
		/// <summary>
		/// Because these are static, every instance of this page shares them, and their values
		/// outlive any single page for as long as the process runs.
		/// </summary>
		private static bool isAscendingStokKodu = true;
		private static bool isAscendingStokAdı = true;
		private static bool isAscendingAlışFiyatı = true;
		private static bool isAscendingSatışFiyatı = true;
		private static bool isAscendingSatışBirimFiyatı = true;
		private static bool isAscendingSatışMiktarı = true;
		private static bool isAscendingSatışTutarı = true;
		private static bool isAscendingToplamKar = true;
		private static bool isAscendingKarOranı = true;
	}
}
