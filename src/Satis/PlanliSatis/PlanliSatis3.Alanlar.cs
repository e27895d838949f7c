/*
 * Gives the page's shared static fields their start values: zero amount and tax totals, an empty
 * stock list and empty code strings.
 */
using DranoTor.Modull;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DranoTor.Satis.PlanliSatis
{
    public partial class PlanliSatis3 : ContentPage
    {
        #region GlobalDegiskenler
        /// <summary>
        /// Runs once, before the type's first use, so later instances of the page keep whatever
        /// these shared fields hold.
        /// </summary>
        static PlanliSatis3()
        {
            liste_adet_tutar = 0;
            toplamvergi = 0;
            liste_satir_vergi = 0;
            stokList = new List<Stoklar>();
            StokKodu = "";
            PartiKodu = "";
            Barkod = "";
        }
        #endregion
    }

}
