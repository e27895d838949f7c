/*
 * Drives a Xamarin.Forms page that shows data for the record identified by CariKodu and, for each
 * Yaslandirma category, offers a detail list and a month-based list. Each button handler first
 * stores its category in the _Yaslandirma field and then calls DetayGetir or AyBazliGetir. Those
 * read that field together with _ParaBirimi, _MusteriSatici and CariKodu to build a GET request
 * against the server host and port kept in the local settings database. The JSON reply is
 * deserialized into a list and handed to a newly pushed page whose title is chosen from the
 * category and currency. GelenDegerler fills CariKodu from the settings row and loads the summary
 * into CariAnalizV2Tumu, and the later fetches send whatever CariKodu then holds.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using DranoTor.Ortak;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Finans
{
    public partial class CariAnalizV2 : ContentPage
    {
        #region Detay Listele
        /// <summary>
        /// Fetches the detail rows for the current _Yaslandirma and _ParaBirimi and opens a detail
        /// page for them. It is async void, so the calling handler gets control back at the first
        /// await and never sees its exceptions. The fields are read only after the settings load
        /// finishes, so the request uses their values at that moment, not at the click.
        /// </summary>
        private async void DetayGetir()
        {
            // Loaded before the loading indicator appears and outside the try block. Each later
            // use reads only the first row via First(), which throws on an empty list; those uses
            // sit inside the try, so the catch below handles that case.
            var AyarGetir = await App.Database.VerileriGetirAsync();

            // The indicator stays up through both the request and the page push. Every exit path
            // below hides it, either in the catch or at the end of the method.
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.None);
            // Declared outside the try so the switch can use it. The catch always returns, so the
            // variable is assigned by the time the switch runs. A literal JSON null would still
            // leave it null, and it would be passed on as is.
            List<RaporFatura> Detay;
            try
            {
                // A new client is made on each call, with a fixed User-Agent header added to every
                // request it sends.
                var client = new System.Net.Http.HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The host and port each pass through Sifrele.DBTdecrypt. The query then carries
                // CariKodu, the three enum fields by name (ParaBirimi.USD becomes _ParaBirimi=USD)
                // and the stored login name and password. GetStringAsync throws on a non-success
                // status, and that lands in the catch.
                var cont = await client.GetStringAsync("http://" + Sifrele.DBTdecrypt(AyarGetir.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(AyarGetir.First().Port) + "/api/EkoYeni/CariYaslandirmayaKonuDetaylar/" +
                    "?CariKodu=" + CariKodu + "&_ParaBirimi=" + _ParaBirimi.ToString() + "&_Yaslandirma=" + _Yaslandirma.ToString() + "&_MusteriSatici=" + _MusteriSatici.ToString() +
                    "&user=" + AyarGetir.First().login_kul_adi + "&sifre=" + AyarGetir.First().login_sifre);

                // Invalid JSON throws here and is handled by the same catch as network errors.
                Detay = JsonConvert.DeserializeObject<List<RaporFatura>>(cont);
            }
            catch (Exception)
            {
                // The indicator is hidden before the alert so it does not cover it. The return
                // ensures no page opens without data.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Uyarı", "Veriler Getirilemedi!", "TAMAM");
                return;
            }



            // Two-level dispatch: the category picks the page type (and, for FaturaDetay, the
            // third argument), while the currency only changes the title suffix. If either value
            // matches none of the listed cases, nothing is pushed and the method just hides the
            // indicator.
            switch (_Yaslandirma)
            {
                // Bakiye, GecikenBakiye and AOVade all open FaturaDetay. Only GecikenBakiye passes
                // true as the third argument; the others pass false. Example: GecikenBakiye with
                // TL opens FaturaDetay titled 'Fatura Detay (Geciken Bakiye) => TL' with true.
                case Yaslandirma.Bakiye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            // PushAsync is awaited, so the loading indicator is hidden only after
                            // the new page has been pushed.
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Bakiye) => UPB", false));

                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Bakiye) => TL", false));

                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Bakiye) => USD", false));

                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Bakiye) => EUR", false));

                            break;
                    }
                    break;
                case Yaslandirma.GecikenBakiye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Geciken Bakiye) => UPB", true));

                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Geciken Bakiye) => TL", true));

                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Geciken Bakiye) => USD", true));

                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Geciken Bakiye) => EUR", true));

                            break;
                    }
                    break;
                case Yaslandirma.AOVade:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Ort. Vade) => UPB", false));

                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Ort. Vade) => TL", false));

                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Ort. Vade) => USD", false));

                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetay(Detay, "Fatura Detay (Ort. Vade) => EUR", false));

                            break;
                    }
                    break;
                // Irsaliye, Siparis and Konsinye each have their own page type that takes only the
                // list and a title. All their titles carry the '(Ort. Vade)' label, just like the
                // AOVade titles.
                case Yaslandirma.Irsaliye:

                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetayIrsaliye(Detay, "İrsaliye Detay (Ort. Vade) => UPB"));

                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayIrsaliye(Detay, "İrsaliye Detay (Ort. Vade) => TL"));

                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayIrsaliye(Detay, "İrsaliye Detay (Ort. Vade) => USD"));

                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayIrsaliye(Detay, "İrsaliye Detay (Ort. Vade) => EUR"));

                            break;
                    }
                    break;
                case Yaslandirma.Siparis:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetaySiparis(Detay, "Sipariş Detay (Ort. Vade) => UPB"));

                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetaySiparis(Detay, "Sipariş Detay (Ort. Vade) => TL"));

                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetaySiparis(Detay, "Sipariş Detay (Ort. Vade) => USD"));

                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetaySiparis(Detay, "Sipariş Detay (Ort. Vade) => EUR"));

                            break;
                    }
                    break;
                case Yaslandirma.Konsinye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetayKonsinye(Detay, "Konsinye Detay (Ort. Vade) => UPB"));

                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayKonsinye(Detay, "Konsinye Detay (Ort. Vade) => TL"));

                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayKonsinye(Detay, "Konsinye Detay (Ort. Vade) => USD"));

                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayKonsinye(Detay, "Konsinye Detay (Ort. Vade) => EUR"));

                            break;
                    }
                    break;
                // Cek and Senet open the same FaturaDetayCekSenet type. Between them only the
                // title prefix and the _Yaslandirma value sent in the request differ.
                case Yaslandirma.Cek:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(Detay, "Çek Detay => UPB"));

                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(Detay, "Çek Detay => TL"));

                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(Detay, "Çek Detay => USD"));

                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(Detay, "Çek Detay => EUR"));

                            break;
                    }
                    break;
                case Yaslandirma.Senet:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(Detay, "Senet Detay => UPB"));

                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(Detay, "Senet Detay => TL"));

                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(Detay, "Senet Detay => USD"));

                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayCekSenet(Detay, "Senet Detay => EUR"));

                            break;
                    }
                    break;
                // Diger maps to FaturaDetayDiger, titled 'Diğer Detay => ' followed by the
                // currency name.
                case Yaslandirma.Diger:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            await Navigation.PushAsync(new FaturaDetayDiger(Detay, "Diğer Detay => UPB"));
                            break;
                        case ParaBirimi.TL:
                            await Navigation.PushAsync(new FaturaDetayDiger(Detay, "Diğer Detay => TL"));
                            break;
                        case ParaBirimi.USD:
                            await Navigation.PushAsync(new FaturaDetayDiger(Detay, "Diğer Detay => USD"));
                            break;
                        case ParaBirimi.EUR:
                            await Navigation.PushAsync(new FaturaDetayDiger(Detay, "Diğer Detay => EUR"));
                            break;
                    }
                    break;
            }

            // Reached after a successful push or when no case matched.
            UserDialogs.Instance.HideLoading();
        }

        #endregion
        #region Aylar Listele
        /// <summary>
        /// Follows the same request flow as DetayGetir but calls the _AyBazli endpoint and
        /// deserializes into AyBazli rows. Instead of choosing a page type per case, it only builds
        /// a title string and then opens Ortak.Aylar.
        /// </summary>
        private async void AyBazliGetir()
        {
            // As in DetayGetir, settings load outside the try and before the indicator appears.
            var AyarGetir = await App.Database.VerileriGetirAsync();

            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.None);
            // Assigned only inside the try. The catch returns, so the variable is set by the time
            // the page is pushed below.
            List<AyBazli> Aylar;
            try
            {
                var client = new System.Net.Http.HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The query string is identical to the one in DetayGetir; only the path segment
                // differs, so the grouping by month comes from the server's reply.
                var cont = await client.GetStringAsync("http://" + Sifrele.DBTdecrypt(AyarGetir.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(AyarGetir.First().Port) + "/api/EkoYeni/CariYaslandirmayaKonuDetaylar_AyBazli/" +
                    "?CariKodu=" + CariKodu + "&_ParaBirimi=" + _ParaBirimi.ToString() + "&_Yaslandirma=" + _Yaslandirma.ToString() + "&_MusteriSatici=" + _MusteriSatici.ToString() +
                    "&user=" + AyarGetir.First().login_kul_adi + "&sifre=" + AyarGetir.First().login_sifre);

                Aylar = JsonConvert.DeserializeObject<List<AyBazli>>(cont);
            }
            catch (Exception)
            {
                // Same failure handling as the detail fetch: hide the indicator, show the alert
                // and leave without pushing.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Uyarı", "Veriler Getirilemedi!", "TAMAM");
                return;
            }



            // Starts empty. If _Yaslandirma or _ParaBirimi matches no case, Ortak.Aylar still
            // opens, with an empty title.
            var Item = "";
            // Titles follow the form 'AYLAR(<category>) => <currency>'; for example, Siparis with
            // EUR gives 'AYLAR(Sipariş) => EUR'. Here AOVade is written as 'Ortalama Vade',
            // whereas the detail titles use 'Ort. Vade'.
            switch (_Yaslandirma)
            {
                case Yaslandirma.Bakiye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(Bakiye) => UPB";

                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(Bakiye) => TL";
                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(Bakiye) => USD";
                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(Bakiye) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.GecikenBakiye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(Geciken Bakiye) => UPB";

                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(Geciken Bakiye) => TL";

                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(Geciken Bakiye) => USD";

                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(Geciken Bakiye) => EUR";

                            break;
                    }
                    break;
                case Yaslandirma.AOVade:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(Ortalama Vade) => UPB";

                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(Ortalama Vade) => TL";

                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(Ortalama Vade) => USD";

                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(Ortalama Vade) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.Irsaliye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(İrsaliye) => UPB";

                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(İrsaliye) => TL";

                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(İrsaliye) => USD";

                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(İrsaliye) => EUR";

                            break;
                    }
                    break;
                case Yaslandirma.Siparis:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(Sipariş) => UPB";

                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(Sipariş) => TL";

                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(Sipariş) => USD";

                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(Sipariş) => EUR";

                            break;
                    }
                    break;
                case Yaslandirma.Konsinye:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(Konsinye) => UPB";

                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(Konsinye) => TL";

                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(Konsinye) => USD";

                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(Konsinye) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.Cek:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(Çek) => UPB";

                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(Çek) => TL";

                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(Çek) => USD";

                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(Çek) => EUR";

                            break;
                    }
                    break;
                case Yaslandirma.Senet:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(Senet) => UPB";
                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(Senet) => TL";

                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(Senet) => USD";

                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(Senet) => EUR";
                            break;
                    }
                    break;
                case Yaslandirma.Diger:
                    switch (_ParaBirimi)
                    {
                        case ParaBirimi.UPB:
                            Item = "AYLAR(Diğer) => UPB";

                            break;
                        case ParaBirimi.TL:
                            Item = "AYLAR(Diğer) => TL";

                            break;
                        case ParaBirimi.USD:
                            Item = "AYLAR(Diğer) => USD";

                            break;
                        case ParaBirimi.EUR:
                            Item = "AYLAR(Diğer) => EUR";

                            break;
                    }
                    break;
            }

            // Unlike DetayGetir, this single push sits after the switch, so it runs for every
            // combination of field values.
            await Navigation.PushAsync(new Ortak.Aylar(Aylar, Item));

            // The indicator is hidden only once the push completes.
            UserDialogs.Instance.HideLoading();
        }
        #endregion
        #region Button Tanımlamaları
        /// <summary>
        /// Each handler sets _Yaslandirma before calling the fetch, because the fetch reads the
        /// field later, after its first await. The fetch is async void and not awaited, so the
        /// handler returns while the request is still running.
        /// </summary>
        private void Btn_Detay_Bakiye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Bakiye;

            DetayGetir();
        }

        /// <summary>
        /// Each category has two handlers that share one _Yaslandirma value: the Btn_Detay_ one
        /// leads to a detail page and the Btn_AyBazli_ one to a month list.
        /// </summary>
        private void Btn_AyBazli_Bakiye_Clicked(object sender, EventArgs e)
        {
            _Yaslandirma = Yaslandirma.Bakiye;

            AyBazliGetir();
        }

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
        /// VeritabaniTemizle runs before the navigation. PopToRootAsync is not awaited, so the
        /// handler returns while the pop is still in progress.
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
        /// Passes the current text of EntryCariAdi, which may be empty or null, to a new Cariler
        /// page after VeritabaniTemizle has run. PushAsync is not awaited.
        /// </summary>
        private void BtnListele_CariAdi_Clicked(object sender, EventArgs e)
        {
            VeritabaniTemizle();
            Navigation.PushAsync(new Cariler(EntryCariAdi.Text));
        }
        #endregion

        /// <summary>
        /// Copies CariKodu and CariAdi from the first settings row into the CariKodu field and
        /// EntryCariAdi. When a code exists, it then fetches the CariAnaliz summary into
        /// CariAnalizV2Tumu and calls VerileriGoster.
        /// </summary>
        private async void GelenDegerler()
        {
            // Here First() is outside any try, so an empty settings list throws out of this async
            // void method.
            var AyarGetir = await App.Database.VerileriGetirAsync();
            CariKodu = AyarGetir.First().CariKodu;
            EntryCariAdi.Text = AyarGetir.First().CariAdi;

            // With a null or empty code nothing is requested and no indicator is shown, though the
            // entry still receives the stored name.
            if (CariKodu != null && CariKodu != "")
            {
                try
                {
                    // Shown inside the try, so the catch can always hide it.
                    UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.None);
                    var client = new System.Net.Http.HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // This summary endpoint takes only CariKodu and the login values, not the enum
                    // fields, so its result does not depend on the selected category or currency.
                    var cont = await client.GetStringAsync("http://" + Sifrele.DBTdecrypt(AyarGetir.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(AyarGetir.First().Port) + "/api/EkoYeni/CariAnaliz/" +
                            "?CariKodu=" + CariKodu + "&user=" + AyarGetir.First().login_kul_adi + "&sifre=" + AyarGetir.First().login_sifre);

                    // Kept in the CariAnalizV2Tumu field and shown by VerileriGoster on the next
                    // line. An exception from either call goes to the catch.
                    CariAnalizV2Tumu = JsonConvert.DeserializeObject<CariAnalizV2Tumu>(cont);

                    VerileriGoster();

                    if (EntryCariAdi.Text == "" || EntryCariAdi == null)
                    {
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                    // Both paths of the check above end by hiding the indicator, so every run that
                    // reaches the check leaves it hidden.
                    UserDialogs.Instance.HideLoading();

                }
                catch (Exception mwerepa)
                {
                    // Any failure (network, JSON or display) produces the same 'Cari Bilgisi
                    // Bulunamadı!' alert. If deserialization failed, CariAnalizV2Tumu keeps
                    // whatever value it held before.
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Uyarı", "Cari Bilgisi Bulunamadı!", "TAMAM");
                }
            }
        }
    }
}
