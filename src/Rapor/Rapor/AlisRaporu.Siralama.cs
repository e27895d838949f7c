/*
 * Adds to the AlisRaporu page a set of per-column boolean flags and a small nested item type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor.Rapor
{
    public partial class AlisRaporu : ContentPage
    {
        /// <summary>
        /// These flags are static, so every AlisRaporu instance shares one value per column; each
        /// starts as true.
        /// </summary>
        private static bool isAscendingCariKodu = true;
        private static bool isAscendingCariAdi = true;
        private static bool isAscendingMeblag = true;
        private static bool isAscendingSeri = true;
        private static bool isAscendingSira = true;
        private static bool isAscendingBelgeNo = true;
        private static bool isAscendingParaBirimi = true;
        private static bool isAscendingKur = true;
        private static bool isAscendingTarih = true;
        private static bool isAscendingVadeTarihi = true;

        /// <summary>
        /// MyItem just holds three strings, each null until set.
        /// </summary>
        public class MyItem
        {
            public string Note { get; set; }
            public string Baslik { get; set; }
            public string Note2 { get; set; }
        }
    }
}
