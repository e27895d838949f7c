/*
 * Shows a current-account analysis on this page and resets it. VerileriGoster reads the loaded
 * summary object CariAnalizV2Tumu. It picks one currency bucket (UPB, TL or USD) from _ParaBirimi
 * and a customer or supplier set of figures from _MusteriSatici, then writes them as formatted
 * text into the page labels and recolours the toggle buttons to match. Temizle blanks the page
 * fields and starts VeritabaniTemizle. VeritabaniTemizle empties the stored selections in the
 * first settings record of the local database. Because VeritabaniTemizle is async void, Temizle
 * returns before that database write has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoTor.CustomRenderers;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Proxy;
using DranoTor.Servisler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
    public partial class CariAnalizV2 : ContentPage
    {
        /// <summary>
        /// Redraws every figure label from the current _ParaBirimi and _MusteriSatici state, so it
        /// can be called again after either toggle changes to refresh the page.
        /// </summary>
        public void VerileriGoster()
        {
            // With no summary loaded, it calls GelenDegerler and returns at once, so no label or
            // button is changed in this call.
            if (CariAnalizV2Tumu == null)
            {
                GelenDegerler();
                return;
            }


            #region MusteriSatici
            // The darker colour (8, 97, 135) marks the selected option and the lighter one (3,
            // 150, 212) the other. Any other value leaves both buttons as they were.
            switch (_MusteriSatici)
            {
                case MusteriSatici.Musteri:
                    Btn_Musteri.BackgroundColor = Color.FromRgb(8, 97, 135);
                    Btn_Satici.BackgroundColor = Color.FromRgb(3, 150, 212);
                    break;
                case MusteriSatici.Satici:
                    Btn_Musteri.BackgroundColor = Color.FromRgb(3, 150, 212);
                    Btn_Satici.BackgroundColor = Color.FromRgb(8, 97, 135);
                    break;
                default:
                    break;
            }
            #endregion MusteriSatici

            #region ParaBirimi
            switch (_ParaBirimi)
            {
                // In the UPB case both currency buttons get the lighter colour, so neither TL nor
                // USD shows as selected.
                case ParaBirimi.UPB:
                    Btn_TL.BackgroundColor = Color.FromRgb(3, 150, 212);
                    Btn_USD.BackgroundColor = Color.FromRgb(3, 150, 212);

                    // The custom format "0,0.00" groups thousands, keeps two decimals and forces
                    // at least two integer digits, using the current culture. For example, 1234.5
                    // becomes "1,234.50" and 5 becomes "05.00" under an English culture.
                    Bakiye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Bakiye);
                    GecikenBakiye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.GecikenBakiye);
                    AOVade.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.AgirlikliOrtalamaVade);

                    // The six document-type labels take either the _Musteri or the _Satici fields
                    // of the chosen bucket. An unmatched value leaves those six labels showing
                    // their previous text.
                    switch (_MusteriSatici)
                    {
                        case MusteriSatici.Musteri:
                            Irsaliye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Irsaliye_Musteri);
                            Siparis.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Siparis_Musteri);
                            Konsinye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Konsinye_Musteri);
                            Cek.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Cek_Musteri);
                            Senet.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Senet_Musteri);
                            Diger.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Diger_Musteri);
                            break;
                        case MusteriSatici.Satici:
                            Irsaliye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Irsaliye_Satici);
                            Siparis.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Siparis_Satici);
                            Konsinye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Konsinye_Satici);
                            Cek.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Cek_Satici);
                            Senet.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Senet_Satici);
                            Diger.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Diger_Satici);
                            break;
                        default:
                            break;
                    }
                    break;
                // This does the same as the UPB case but reads the TL bucket and marks the TL
                // button as selected.
                case ParaBirimi.TL:
                    Btn_TL.BackgroundColor = Color.FromRgb(8, 97, 135);
                    Btn_USD.BackgroundColor = Color.FromRgb(3, 150, 212);

                    Bakiye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Bakiye);
                    GecikenBakiye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.GecikenBakiye);
                    AOVade.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.AgirlikliOrtalamaVade);

                    switch (_MusteriSatici)
                    {
                        case MusteriSatici.Musteri:
                            Irsaliye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Irsaliye_Musteri);
                            Siparis.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Siparis_Musteri);
                            Konsinye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Konsinye_Musteri);
                            Cek.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Cek_Musteri);
                            Senet.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Senet_Musteri);
                            Diger.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Diger_Musteri);
                            break;
                        case MusteriSatici.Satici:
                            Irsaliye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Irsaliye_Satici);
                            Siparis.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Siparis_Satici);
                            Konsinye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Konsinye_Satici);
                            Cek.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Cek_Satici);
                            Senet.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Senet_Satici);
                            Diger.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.TL.Diger_Satici);
                            break;
                        default:
                            break;
                    }
                    break;
                // This does the same again for the USD bucket and marks the USD button as
                // selected.
                case ParaBirimi.USD:
                    Btn_TL.BackgroundColor = Color.FromRgb(3, 150, 212);
                    Btn_USD.BackgroundColor = Color.FromRgb(8, 97, 135);

                    Bakiye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Bakiye);
                    GecikenBakiye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.GecikenBakiye);
                    AOVade.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.AgirlikliOrtalamaVade);

                    switch (_MusteriSatici)
                    {
                        case MusteriSatici.Musteri:
                            Irsaliye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Irsaliye_Musteri);
                            Siparis.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Siparis_Musteri);
                            Konsinye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Konsinye_Musteri);
                            Cek.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Cek_Musteri);
                            Senet.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Senet_Musteri);
                            Diger.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Diger_Musteri);
                            break;
                        case MusteriSatici.Satici:
                            Irsaliye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Irsaliye_Satici);
                            Siparis.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Siparis_Satici);
                            Konsinye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Konsinye_Satici);
                            Cek.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Cek_Satici);
                            Senet.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Senet_Satici);
                            Diger.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.USD.Diger_Satici);
                            break;
                        default:
                            break;
                    }
                    break;
                // An unmatched currency leaves every label and both currency buttons unchanged.
                default:
                    break;
            }
            #endregion ParaBirimi
        }
        #region Temizle
        /// <summary>
        /// Resets the page to an empty state, both in memory and in the stored settings.
        /// </summary>
        private void Temizle()
        {
            // This call is not awaited, so the label clearing below runs right away while the
            // database reset is still pending. Any exception from that reset is not seen here.
            VeritabaniTemizle();
            // CariKodu is emptied together with the visible fields, so that page state and display
            // stay in step.
            CariKodu = "";
            EntryCariAdi.Text = "";
            Bakiye.Text = "";
            GecikenBakiye.Text = "";
            AOVade.Text = "";
            Irsaliye.Text = "";
            Siparis.Text = "";
            Konsinye.Text = "";
            Cek.Text = "";
            Senet.Text = "";
            Diger.Text = "";
        }
        /// <summary>
        /// Blanks the account, stock, cost item, staff, tax and page-name selections held in the
        /// first settings record, then saves that record back.
        /// </summary>
        private async void VeritabaniTemizle()
        {

            // It loads every settings record only to take the first one's ID. With an empty table,
            // First throws and nothing is cleared.
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();

            // The record is read again by its ID, so the object that gets saved is the one fetched
            // through IDileGetirAsync.
            Ayar ayar = await App.Database.IDileGetirAsync(ayarlar.First().ID);
            ayar.CariAdi = "";
            ayar.CariKodu = "";
            ayar.CariBakiye = "";
            ayar.CariTelefon = "";

            ayar.StokAdi = "";
            ayar.StokKodu = "";
            ayar.Birim = "";
            ayar.BirimFiyati = "";

            ayar.SorM_Adi = "";
            ayar.SorM_Kodu = "";

            ayar.Personel_Adi = "";
            ayar.Personel_Kodu = "";

            // Vergi is numeric, so it is reset to 0 where the text fields are reset to empty
            // strings.
            ayar.Vergi = 0;

            ayar.sayfa_adi = "";

            // The same record is written back, so the next read of the settings returns the
            // cleared values.
            await App.Database.KaydetAsync(ayar);
        }
        #endregion
    }
}
