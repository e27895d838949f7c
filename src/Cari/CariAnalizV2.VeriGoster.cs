/*
 * Loads a current-account analysis for the account code held in the local settings record and
 * shows its figures on this page. GelenDegerler reads the first settings row, fetches JSON from
 * the configured server, stores it in CariAnalizV2Tumu and calls VerileriGoster, while
 * VerileriGoster calls GelenDegerler back when that object is still null, so either one can start
 * a load. What is shown depends on two shared selections, _MusteriSatici and _ParaBirimi, which
 * pick the button highlight and the field set copied into the labels. Temizle empties the labels
 * and the code, and VeritabaniTemizle blanks the stored selection fields in the settings row.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace DranoTor.Cari
{
	public partial class CariAnalizV2 : ContentPage
	{
        /// <summary>
        /// Fetches the analysis for the stored account, then hands off to VerileriGoster for
        /// display; as async void, callers cannot await it, and exceptions outside the try block
        /// are not caught here.
        /// </summary>
        async void GelenDegerler()
        {
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();

            // First needs at least one stored settings row; an empty list throws here, before the
            // try block, and every later read uses that same first row.
            CariKodu = ayar.First().CariKodu;
            EntryCariAdi.Text = ayar.First().CariAdi;

            // A null or empty code skips the request entirely: no loading dialog, no alert, and
            // the labels keep whatever they showed before.
            if (CariKodu != "" && CariKodu != null)
            {
                try
                {
                    UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.None);
                    // A new client is created on each call; the header is added to every request
                    // this client sends.
                    HttpClient httpClient = new HttpClient();
                    httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // The server host and port are stored encoded and decoded through
                    // Sifrele.DBTdecrypt; the account code and login values are appended to the
                    // query string by plain concatenation, without escaping.
                    string jsonLink = "http://" + Modull.Sifrele.DBTdecrypt(ayar.First().VeriTabaniYolu) + ":" + Modull.Sifrele.DBTdecrypt(ayar.First().Port) + "/api/EkoYeni/CariAnaliz/?CariKodu=" + CariKodu + "&user=" + ayar.First().login_kul_adi + "&sifre=" + ayar.First().login_sifre;

                    // GetStringAsync throws on a failed request or a non-success status, and that
                    // lands in the catch below, which shows the not-found alert.
                    string data = await httpClient.GetStringAsync(jsonLink);
                    // Replaces the whole cached result; VerileriGoster reads only this field, so
                    // the button handlers can redraw from it later without fetching again.
                    CariAnalizV2Tumu = JsonConvert.DeserializeObject<CariAnalizV2Tumu>(data);

                    VerileriGoster();

                    // Both paths hide the loading dialog; the early return only skips the hide
                    // below, so the outcome is the same either way.
                    if (EntryCariAdi.Text == "" || EntryCariAdi == null)
                    {
                        UserDialogs.Instance.HideLoading();
                        return;
                    }

                    UserDialogs.Instance.HideLoading();
                }
                catch (Exception)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Uyarı", "Cari Bilgisi Bulunamadı!", "TAMAM");
                }
            }
        }

        /// <summary>
        /// Redraws from the cached result using the current selections; if nothing is cached yet it
        /// starts a fetch, and that fetch calls back into this method once data arrives.
        /// </summary>
        public void VerileriGoster()
        {
            if (CariAnalizV2Tumu == null)
            {
                GelenDegerler();
                return;
            }

            // The selected button gets the darker colour (8, 97, 135) and the other the lighter
            // (3, 150, 212).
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
            }

            switch (_ParaBirimi)
            {
                // For UPB both currency buttons get the lighter colour, so neither TL nor USD
                // shows as selected.
                case ParaBirimi.UPB:
                    Btn_TL.BackgroundColor = Color.FromRgb(3, 150, 212);
                    Btn_USD.BackgroundColor = Color.FromRgb(3, 150, 212);

                    // The format "0,0.00" adds group separators, keeps two decimals and at least
                    // two integer digits, so 1234.5 becomes "1,234.50" and 5 becomes "05.00", with
                    // separators depending on the current culture.
                    Bakiye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.Bakiye);
                    GecikenBakiye.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.GecikenBakiye);
                    AOVade.Text = string.Format("{0:0,0.00}", CariAnalizV2Tumu.UPB.AgirlikliOrtalamaVade);

                    // Balance, overdue balance and weighted average maturity are shared; only
                    // these six labels change between the customer and supplier views.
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
                    }
                    break;

                // Same layout as UPB, read from the TL figures, with the TL button marked as
                // selected.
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
                    }
                    break;

                // Same layout, read from the USD figures, with the USD button marked as selected.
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
                    }
                    break;

                // Nothing is redrawn for EUR, so the labels and button colours keep their previous
                // values.
                case ParaBirimi.EUR:
                    break;
            }
        }

        void Temizle()
        {
            // Runs without being awaited, so the labels below are cleared while the settings row
            // is still being read and saved.
            VeritabaniTemizle();

            // Clearing the code means a later GelenDegerler call sees no code and skips the
            // request, unless the stored row supplies one again.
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
        /// Blanks the account, stock, unit, price, personnel and page fields of the first settings
        /// row and writes the row back, keeping its other fields such as the server address.
        /// </summary>
        async void VeritabaniTemizle()
        {
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();

            // Reloads the same row by its ID, so the values written back come from that lookup
            // rather than from the list above.
            Ayar kayit = await App.Database.IDileGetirAsync(ayar.First().ID);

            kayit.CariAdi = "";
            kayit.CariKodu = "";
            kayit.CariBakiye = "";
            kayit.CariTelefon = "";
            kayit.StokAdi = "";
            kayit.StokKodu = "";
            kayit.Birim = "";
            kayit.BirimFiyati = "";
            kayit.SorM_Adi = "";
            kayit.SorM_Kodu = "";
            kayit.Personel_Adi = "";
            kayit.Personel_Kodu = "";
            // Vergi is numeric, so it is reset to zero instead of an empty string.
            kayit.Vergi = 0;
            kayit.sayfa_adi = "";

            // Saves the blanked row back to the local database, so the cleared selections stay
            // cleared on the next read of the settings row.
            await App.Database.KaydetAsync(kayit);
        }
    }
}
