/*
 * Code-behind for a customer analysis page that fetches detail rows from a remote HTTP API and
 * opens a result page for the chosen category and currency. Each button handler first stores a
 * Yaslandirma value in the shared _Yaslandirma field and then starts one of two fetch methods.
 * DetayGetir and AyBazliGetir read that field together with CariKodu, _ParaBirimi and
 * _MusteriSatici to build the query and to pick the page type and title. Both methods read the
 * server address, port and login values from the first stored Ayar row. Kontrol is a separate
 * session check that ends the process when the server reports a different OnlineKod.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Cari
{
    public partial class CariAnalizV2 : ContentPage
    {
        /// <summary>
        /// Session check. It runs only when a connection is reported, fetches the user record for
        /// the stored login from the server and compares its OnlineKod with the locally stored one.
        /// It is async void, so a caller cannot await it or see its outcome.
        /// </summary>
        private async void Kontrol()
        {
            // With no connection the user only gets an alert; no request is made and the OnlineKod
            // comparison is skipped.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                await DisplayAlert("İnternet", $"İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            else
            {
                // Any failure in this block is swallowed and the check ends silently, with the app
                // left running. This covers an empty settings table (First() throws), a network
                // error, bad JSON, or a null model.
                try
                {
                // Settings come from the local database; every value used below is taken from the
                // first row only.
                List<Ayar> _Ayar = await App.Database.VerileriGetirAsync();

                HttpClient client = new HttpClient();
                // Each request in this file sends the same User-Agent header on a new HttpClient.
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Server address and port are stored encrypted and passed through
                // Sifrele.DBTdecrypt before use. The login values are appended to the query
                // exactly as stored, with no decryption.
                string url = "http://" + Sifrele.DBTdecrypt(_Ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(_Ayar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + _Ayar.First().login_kul_adi + "&sifre=" + _Ayar.First().login_sifre;
                string content = await client.GetStringAsync(url);
                // If the response body is the JSON literal null, kullaniciModel is null and the
                // comparison below throws, which the empty catch absorbs.
                KullaniciModel kullaniciModel = JsonConvert.DeserializeObject<KullaniciModel>(content);

                // When the decrypted server address equals this one fixed literal, the OnlineKod
                // comparison is skipped entirely.
                if (Sifrele.DBTdecrypt(_Ayar.First().VeriTabaniYolu) != "203.0.113.10")
                    if (kullaniciModel.OnlineKod != _Ayar.First().OnlineKod)
                    {
                        // The alert is awaited first, so the message stays on screen until the
                        // user taps TAMAM, and only then does the process end.
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        // Killing the current process ends the app at once, with no page
                        // navigation and no cleanup of its own.
                        Process.GetCurrentProcess().Kill();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Fetches invoice-style detail rows for the current customer, currency, category and
        /// customer/supplier choice, then pushes the page type that matches _Yaslandirma. The
        /// loading overlay shown here is hidden on the error path and at the end.
        /// </summary>
        private async void DetayGetir()
        {
            // This runs before the try below, so an empty settings table makes First() throw
            // outside the alert handler.
            List<Ayar> _Ayar = await App.Database.VerileriGetirAsync();

            // MaskType.Clear shows the overlay over the page while the request runs.
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Clear);

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            // Enum values are written with ToString(), which gives the member name, for example
            // ParaBirimi.USD becomes "USD" and Yaslandirma.GecikenBakiye becomes "GecikenBakiye".
            string url = "http://" + Sifrele.DBTdecrypt(_Ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(_Ayar.First().Port) + "/api/EkoYeni/CariYaslandirmayaKonuDetaylar/?CariKodu=" + CariKodu + "&_ParaBirimi=" + _ParaBirimi.ToString() + "&_Yaslandirma=" + _Yaslandirma.ToString() + "&_MusteriSatici=" + _MusteriSatici.ToString() +
                "&user=" + _Ayar.First().login_kul_adi + "&sifre=" + _Ayar.First().login_sifre;

            // Assigned only inside the try; the catch returns, so _f is definitely set when the
            // switch below reads it.
            List<RaporFatura> _f;
            try
            {
                // GetStringAsync throws for a non-success status code or a network failure, and
                // either case lands in the catch.
                string content = await client.GetStringAsync(url);
                _f = JsonConvert.DeserializeObject<List<RaporFatura>>(content);
            }
            catch (Exception ex)
            {
                // The overlay is hidden before the alert, otherwise it would cover the dialog.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("HATA", ex.Message, "TAMAM");
                return;
            }

            // Outer switch picks the page class; the inner switch picks only the currency suffix
            // of the title. If _ParaBirimi matches none of UPB, TL, USD or EUR, nothing is pushed
            // and the method only hides the overlay. Example: Senet with EUR opens
            // FaturaDetayCekSenet titled "Senet Detay => EUR".
            switch (_Yaslandirma)
            {
                // Bakiye, GecikenBakiye and AOVade all use FaturaDetay and differ only in title
                // text and the boolean third argument.
                case Yaslandirma.Bakiye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            // The third argument is false here and for AOVade; only the
                            // GecikenBakiye branch passes true.
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Bakiye) => UPB", false));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Bakiye) => TL", false));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Bakiye) => USD", false));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Bakiye) => EUR", false));
                            break;
                    }
                    break;
                // Example: GecikenBakiye with TL pushes FaturaDetay with title "Fatura Detay
                // (Geciken Bakiye) => TL" and flag true.
                case Yaslandirma.GecikenBakiye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            // Only this category passes true as the third FaturaDetay argument.
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Geciken Bakiye) => UPB", true));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Geciken Bakiye) => TL", true));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Geciken Bakiye) => USD", true));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Geciken Bakiye) => EUR", true));
                            break;
                    }
                    break;
                // Titles use the label "Ort. Vade" for this category and also for the Irsaliye,
                // Siparis and Konsinye pages below.
                case Yaslandirma.AOVade:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Ort. Vade) => UPB", false));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Ort. Vade) => TL", false));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Ort. Vade) => USD", false));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetay(_f, "Fatura Detay (Ort. Vade) => EUR", false));
                            break;
                    }
                    break;
                // Irsaliye, Siparis and Konsinye each have their own page class, built from the
                // same RaporFatura list and a title.
                case Yaslandirma.Irsaliye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            // These constructors take no boolean, only the list and the title.
                            await Navigation.PushAsync(new FaturaDetayIrsaliye(_f, "İrsaliye Detay (Ort. Vade) => UPB"));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayIrsaliye(_f, "İrsaliye Detay (Ort. Vade) => TL"));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayIrsaliye(_f, "İrsaliye Detay (Ort. Vade) => USD"));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayIrsaliye(_f, "İrsaliye Detay (Ort. Vade) => EUR"));
                            break;
                    }
                    break;
                // Order details go to FaturaDetaySiparis, with the same currency suffix pattern as
                // above.
                case Yaslandirma.Siparis:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetaySiparis(_f, "Sipariş Detay (Ort. Vade) => UPB"));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetaySiparis(_f, "Sipariş Detay (Ort. Vade) => TL"));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetaySiparis(_f, "Sipariş Detay (Ort. Vade) => USD"));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetaySiparis(_f, "Sipariş Detay (Ort. Vade) => EUR"));
                            break;
                    }
                    break;
                // Consignment details go to FaturaDetayKonsinye, again with one title per
                // currency.
                case Yaslandirma.Konsinye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetayKonsinye(_f, "Konsinye Detay (Ort. Vade) => UPB"));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayKonsinye(_f, "Konsinye Detay (Ort. Vade) => TL"));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayKonsinye(_f, "Konsinye Detay (Ort. Vade) => USD"));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayKonsinye(_f, "Konsinye Detay (Ort. Vade) => EUR"));
                            break;
                    }
                    break;
                // Cek and Senet share the FaturaDetayCekSenet class; only the title text tells
                // them apart.
                case Yaslandirma.Cek:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            // The title has no "Fatura Detay" prefix, just the document kind and
                            // the currency.
                            await Navigation.PushAsync(new FaturaDetayCekSenet(_f, "Çek Detay => UPB"));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(_f, "Çek Detay => TL"));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(_f, "Çek Detay => USD"));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(_f, "Çek Detay => EUR"));
                            break;
                    }
                    break;
                // Same page class as the Cek branch, with "Senet" in the title instead.
                case Yaslandirma.Senet:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(_f, "Senet Detay => UPB"));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(_f, "Senet Detay => TL"));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(_f, "Senet Detay => USD"));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(_f, "Senet Detay => EUR"));
                            break;
                    }
                    break;
                // Diger uses a constructor that takes only the list, so the title is set through
                // an object initializer after construction.
                case Yaslandirma.Diger:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            // Setting Title in the initializer happens before PushAsync, so the
                            // page shows the title when it first appears.
                            await Navigation.PushAsync(new FaturaDetayCekSenetDiger(_f) { Title = "Diğer Detay => UPB" });
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayCekSenetDiger(_f) { Title = "Diğer Detay => TL" });
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayCekSenetDiger(_f) { Title = "Diğer Detay => USD" });
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayCekSenetDiger(_f) { Title = "Diğer Detay => EUR" });
                            break;
                    }
                    break;
            }

            // Runs after the awaited push finishes, so the overlay stays up until navigation
            // completes.
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Month-based variant. It calls a separate endpoint with the same query parameters,
        /// deserializes into AyBazli rows, builds a title from _Yaslandirma and _ParaBirimi, and
        /// pushes Ortak.Aylar.
        /// </summary>
        private async void AyBazliGetir()
        {
            List<Ayar> _Ayar = await App.Database.VerileriGetirAsync();

            // The overlay shown here is hidden only in the catch below; the success path pushes
            // the page without a HideLoading call.
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Clear);

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

            // Same parameters as the detail request; only the endpoint path ends in _AyBazli.
            string url = "http://" + Sifrele.DBTdecrypt(_Ayar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(_Ayar.First().Port) + "/api/EkoYeni/CariYaslandirmayaKonuDetaylar_AyBazli/?CariKodu=" + CariKodu + "&_ParaBirimi=" + _ParaBirimi.ToString() + "&_Yaslandirma=" + _Yaslandirma.ToString() + "&_MusteriSatici=" + _MusteriSatici.ToString() +
                "&user=" + _Ayar.First().login_kul_adi + "&sifre=" + _Ayar.First().login_sifre;

            List<AyBazli> _f;
            try
            {
                string content = await client.GetStringAsync(url);
                // The result type is a list of AyBazli, not RaporFatura, so this response is
                // passed to Ortak.Aylar.
                _f = JsonConvert.DeserializeObject<List<AyBazli>>(content);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // A failed request shows the exception message and returns, without pushing any
                // page.
                await DisplayAlert("HATA", ex.Message, "TAMAM");
                return;
            }

            // Starts empty, so an unmatched category or currency still pushes Aylar, with an empty
            // title string.
            string ProsedurAdi = "";
            // Every branch only sets a title of the form "AYLAR(category) => currency", and all of
            // them lead to the same page. Example: Konsinye with USD gives "AYLAR(Konsinye) =>
            // USD".
            switch (_Yaslandirma)
            {
                case Yaslandirma.Bakiye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(Bakiye) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(Bakiye) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(Bakiye) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(Bakiye) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.GecikenBakiye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(Geciken Bakiye) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(Geciken Bakiye) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(Geciken Bakiye) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(Geciken Bakiye) => EUR";
                            break;
                    }
                    break;
                // This category is written out as "Ortalama Vade" here, while the detail titles
                // use "Ort. Vade".
                case Yaslandirma.AOVade:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(Ortalama Vade) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(Ortalama Vade) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(Ortalama Vade) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(Ortalama Vade) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.Irsaliye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(İrsaliye) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(İrsaliye) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(İrsaliye) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(İrsaliye) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.Siparis:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(Sipariş) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(Sipariş) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(Sipariş) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(Sipariş) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.Konsinye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(Konsinye) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(Konsinye) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(Konsinye) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(Konsinye) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.Cek:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(Çek) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(Çek) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(Çek) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(Çek) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.Senet:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(Senet) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(Senet) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(Senet) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(Senet) => EUR";
                            break;
                    }
                    break;
                // The Diger branch follows the same pattern as the others; the month view has no
                // per-category page class.
                case Yaslandirma.Diger:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            ProsedurAdi = "AYLAR(Diğer) => UPB";
                            break;
                        case ParaBirimi.TL:
                            ProsedurAdi = "AYLAR(Diğer) => TL";
                            break;
                        case ParaBirimi.USD:
                            ProsedurAdi = "AYLAR(Diğer) => USD";
                            break;
                        case ParaBirimi.EUR:
                            ProsedurAdi = "AYLAR(Diğer) => EUR";
                            break;
                    }
                    break;
            }

            // A single push for every category, with the AyBazli list and the title chosen above.
            await Navigation.PushAsync(new Ortak.Aylar(_f, ProsedurAdi));
        }

        /// <summary>
        /// Each handler below writes _Yaslandirma before starting a fetch, because the fetch
        /// methods read the field both when they build the URL and again after the network await
        /// when they choose the page. The fetch is async void, so the handler returns at once,
        /// before the request finishes.
        /// </summary>
        private void Btn_Detay_Bakiye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Bakiye;
            DetayGetir();
        }

        /// <summary>
        /// Pairs with the Bakiye detail handler above; the only difference is that it calls the
        /// month-based fetch.
        /// </summary>
        private void Btn_AyBazli_Bakiye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Bakiye;
            AyBazliGetir();
        }

        /// <summary>
        /// Delayed balance; detail pages for this category get the true flag in FaturaDetay.
        /// </summary>
        private void Btn_Detay_GecikenBakiye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.GecikenBakiye;
            DetayGetir();
        }

        private void Btn_AyBazli_GecikenBakiye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.GecikenBakiye;
            AyBazliGetir();
        }

        /// <summary>
        /// Average-maturity category, shown as "Ort. Vade" in detail titles and "Ortalama Vade" in
        /// month titles.
        /// </summary>
        private void Btn_Detay_AOVade_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.AOVade;
            DetayGetir();
        }

        private void Btn_AyBazli_AOVade_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.AOVade;
            AyBazliGetir();
        }

        /// <summary>
        /// Detail pages for this category open FaturaDetayIrsaliye.
        /// </summary>
        private void Btn_Detay_Irsaliye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Irsaliye;
            DetayGetir();
        }

        private void Btn_AyBazli_Irsaliye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Irsaliye;
            AyBazliGetir();
        }

        /// <summary>
        /// Detail pages for this category open FaturaDetaySiparis.
        /// </summary>
        private void Btn_Detay_Siparis_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Siparis;
            DetayGetir();
        }

        private void Btn_AyBazli_Siparis_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Siparis;
            AyBazliGetir();
        }

        /// <summary>
        /// Detail pages for this category open FaturaDetayKonsinye.
        /// </summary>
        private void Btn_Detay_Konsinye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Konsinye;
            DetayGetir();
        }

        private void Btn_AyBazli_Konsinye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Konsinye;
            AyBazliGetir();
        }

        /// <summary>
        /// Cek and Senet share one detail page class; this handler sets the value that gives the
        /// "Çek" titles.
        /// </summary>
        private void Btn_Detay_Cek_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Cek;
            DetayGetir();
        }

        private void Btn_AyBazli_Cek_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Cek;
            AyBazliGetir();
        }

        /// <summary>
        /// Sets the value that gives the "Senet" titles on the shared FaturaDetayCekSenet page.
        /// </summary>
        private void Btn_Detay_Senet_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Senet;
            DetayGetir();
        }

        private void Btn_AyBazli_Senet_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Senet;
            AyBazliGetir();
        }

        /// <summary>
        /// The detail page for this category gets its title through a property initializer, not a
        /// constructor argument.
        /// </summary>
        private void Btn_Detay_Diger_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Diger;
            DetayGetir();
        }

        private void Btn_AyBazli_Diger_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Diger;
            AyBazliGetir();
        }

        /// <summary>
        /// VeritabaniTemizle runs first, then the navigation stack is popped back to the root page.
        /// PopToRootAsync is not awaited, so the handler returns before the pop finishes.
        /// </summary>
        private void BtnAnamenu_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Calls VeritabaniTemizle and then Temizle, in that order, and stays on this page.
        /// </summary>
        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Temizle();
        }

        /// <summary>
        /// Calls VeritabaniTemizle first, then opens Cariler with the current text of EntryCariAdi.
        /// The push is not awaited.
        /// </summary>
        private void BtnListele_CariAdi_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Navigation.PushAsync(new Cariler(EntryCariAdi.Text));
        }
    }
}
