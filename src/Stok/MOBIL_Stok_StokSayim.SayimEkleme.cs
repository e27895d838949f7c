/*
 * Fills a stock-count screen from the locally stored settings row and a web API, and posts counted
 * lines back to that API. Gelen_Veriler sets up the depot fields. When a stock code or barcode is
 * present, it fetches stock details, writes them onto the settings row, rereads that row and fills
 * the entries and the unit picker. Btn_Ekle_Clicked checks the entries against the same row and
 * the fetched StokDetay, sends one count line, and takes the returned SayimaDevam as the current
 * count document. The server address and port are stored encrypted and decrypted for each request.
 * Every handler reads liste.First(), so an empty settings table makes these calls throw.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.Modull;
using Newtonsoft.Json;
using Acr.UserDialogs;
using System.Diagnostics;
using Plugin.Connectivity;
using DranoTor.Enums;

namespace DranoTor.Stok
{
    public partial class MOBIL_Stok_StokSayim : ContentPage
    {
        /// <summary>
        /// Runs behind a loading overlay that is hidden on both the success and the failure path.
        /// Any exception inside the try is swallowed after the overlay is hidden, so the user sees
        /// no error message.
        /// </summary>
        async void Gelen_Veriler()
        {
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Black);

            try
            {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();

           
                // A depot number together with a non-empty depot name means a count is being
                // continued, so the depot is shown and locked. Otherwise the depot comes from
                // settings and stays editable.
                if (SayimaDevam.DepoNo != null && SayimaDevam.DepoAdi != "")
                {
                    // Only a null name can reach this branch, because the outer test already
                    // excludes an empty one. A null name falls back to the depot stored in
                    // settings.
                    if (SayimaDevam.DepoAdi == null || SayimaDevam.DepoAdi == "")
                    {
                        EntryDepo.Text = liste.First().depoAdi;
                    }
                    else
                    {
                        EntryDepo.Text = SayimaDevam.DepoAdi;
                    }

                    EntryDepo.IsEnabled = false;
                    BtnListele_Depo.IsEnabled = false;

                    // The count lines are loaded only when the list exists and is still empty, so
                    // re-entering the page does not reload a list that is already filled.
                    if (SayimListesi != null && SayimListesi.Count == 0)
                        SayimListesiGetir();
                }
                else
                {
                    EntryDepo.Text = liste.First().depoAdi;
                    EntryDepo.IsEnabled = true;
                    BtnListele_Depo.IsEnabled = true;
                }

                //STOK koduyla geldi
                if ((liste.First().StokKodu != null && liste.First().StokKodu != "") ||
                    (EntryBarkodu.Text != null && EntryBarkodu.Text != ""))
                {
                    // The enum is sent to the API as a number: Stok gives 0, Parti 1 and Barkod 2.
                    // Any other value leaves 0.
                    int StokBarkodParti=0;

                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            StokBarkodParti = 0;
                            break;
                        case StokPartiBarkod.Parti:
                            StokBarkodParti = 1;
                            break;
                        case StokPartiBarkod.Barkod:
                            StokBarkodParti = 2;
                            break;
                    }

                    var httpClient = new HttpClient();

                    httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // Only the barcode is URL-escaped, so a barcode containing '&' or '#' stays a
                    // single query value. An empty lot number is sent as "0".
                    string url = $@"http://{Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu)}:{Sifrele.DBTdecrypt(liste.First().Port)}/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu={liste.First().StokKodu}&PartiKodu={ liste.First().PartiKodu}&LotNo={(liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0")}&Barkod={Uri.EscapeDataString(liste.First().Barkodu ?? "")}&StokPartiBarkod={StokBarkodParti}&user={liste.First().login_kul_adi}&sifre={liste.First().login_sifre}";
                    string icerik = await httpClient.GetStringAsync(url);
                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(icerik);

                    // The row is loaded again by its ID so that the changes below are saved onto
                    // that same settings record.
                    Ayar AyarTBL = await App.Database.IDileGetirAsync(liste.First().ID);

                    // Only a barcode lookup copies the returned stock, batch, lot, quantity and
                    // unit into settings. Each field is copied only when the server returned a
                    // non-null value, so missing fields keep their stored values. Stock and batch
                    // lookups leave the row unchanged.
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null)
                            {
                                AyarTBL.PartiKodu = StokDetay.PartiKodu;
                            }
                            if (StokDetay.LotNo != null)
                            {
                                AyarTBL.LotNo = StokDetay.LotNo;
                            }

                            if (StokDetay.Kodu != null)
                            {
                                AyarTBL.StokKodu = StokDetay.Kodu;
                            }

                            if (StokDetay.Adi != null)
                            {
                                AyarTBL.StokAdi = StokDetay.Adi;
                            }

                            if (StokDetay.KalanMiktar != null)
                            {
                                AyarTBL.Miktar = StokDetay.KalanMiktar.ToString();
                            }

                            if (StokDetay.BIRIM_1_AD != null)
                            {
                                AyarTBL.Birim = StokDetay.BIRIM_1_AD;
                            }

                            break;
                        case StokPartiBarkod.Stok:
                            break;
                        case StokPartiBarkod.Parti:
                            break;
                        default:
                            break;
                    }

                    await App.Database.KaydetAsync(AyarTBL);

                    // The entries are filled from the reread row rather than from StokDetay, so
                    // they show what was saved to settings.
                    liste = await App.Database.VerileriGetirAsync();

                    EntryStokAdi.Text = liste.First().StokAdi;

                    EntryStokKodu.Text = liste.First().StokKodu;

                    // Batch and lot are joined with a hyphen; for example "P01" and "7" give
                    // "P01-7". When both are empty the entry shows "-".
                    EntryParti.Text = (liste.First().PartiKodu != null && liste.First().PartiKodu != "" ? liste.First().PartiKodu : "") +
                                                "-" +
                                                (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "");

                    EntryMiktar.Text = liste.First().Miktar;

                    if (StokDetay != null)
                    {
                        if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "")
                        {
                            // A unit name is added only if the picker does not already hold it, so
                            // repeated lookups do not duplicate entries.
                            if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD).FirstOrDefault() == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
                            }
                        }

                        if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "")
                        {
                            if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD).FirstOrDefault() == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
                            }
                        }

                        if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "")
                        {
                            if (PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD).FirstOrDefault() == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
                            }
                        }
                    }
                }

                // Runs after the picker has been filled so that the stored unit can be found among
                // its items. It is not awaited, so it may finish after the lines below.
                BirimiSec();

            }
            catch
            {
                UserDialogs.Instance.HideLoading();
            }

            UserDialogs.Instance.HideLoading();

            // The barcode entry is cleared and focused so the next scan goes straight into it.
            EntryBarkodu.Text = "";
            EntryBarkodu.Focus();
        }

        async void TapGestureRecognizer_Tapped_HizliErisim(System.Object sender, System.EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_STOK_StokSayim.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Expects the first modal page to be a MasterDetail page and reads its quick-access
            // list. The match is made against this page's own name whatever _SAYFALAR holds, and
            // the icon and ClassId record whether the page is listed.
            if (((await (Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterPage.MasterDetail).HizliErisimGetir(_SAYFALAR)).Where(x => x == SAYFALAR.MOBIL_STOK_StokSayim.ToString()).FirstOrDefault() != null))
            {
                HizliErisim.Source = "DOLU.png";
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        public async void BirimiSec()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            // The stored unit is selected only when it is non-empty and present among the picker
            // items. Otherwise the current selection is left as it is.
            if (liste.First().Birim != null && liste.First().Birim != "" && PckrBirim.Items != null &
                PckrBirim.Items.Count > 0 && PckrBirim.Items.IndexOf(liste.First().Birim) > -1)
            {
                PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(liste.First().Birim);
            }
        }

        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Compares this device's stored OnlineKod with the one the server returns. When they
        /// differ, the user is told another device has signed in to the account and the app is
        /// closed.
        /// </summary>
        async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                // Any failure in the request or in parsing is swallowed by the empty catch, so the
                // session check is simply skipped and the app keeps running.
                try
                {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                var httpClient = new HttpClient();

                httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                string url = $@"http://{Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu)}:{Sifrele.DBTdecrypt(liste.First().Port)}/api/EkoYeni/YetkiKisimVeritabani3/?user={liste.First().login_kul_adi}&sifre={liste.First().login_sifre}";
                string icerik = await httpClient.GetStringAsync(url);
                KullaniciModel KullaniciListesi = JsonConvert.DeserializeObject<KullaniciModel>(icerik);

                //OnlineKod eşit değilse
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" &&
                    KullaniciListesi.OnlineKod != liste.First().OnlineKod)
                {
                    // The alert is awaited so that it is shown before the process is killed. This
                    // path is not taken when the decrypted host equals the literal address in the
                    // test above.
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception)
                {
                }
            }
        }

        private async void Btn_Stok_Sec_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Ortak.Stoklar(EntryBarkodu.Text, ""));
        }

        private async void Btn_Ekle_Clicked(object sender, EventArgs e)
        {
            // Adding needs a selected unit and a fetched StokDetay. Each missing item stops the
            // click with its own warning.
            if (PckrBirim.SelectedItem == null)
            {
                await DisplayAlert("UYARI", "Lütfen birim seçiniz!", "TAMAM");
            }
            else
            {
                if (StokDetay == null)
                {
                    await DisplayAlert("UYARI", "Lütfen Stok Seçiniz", "TAMAM");
                    return;
                }
                List<Ayar> liste = await App.Database.VerileriGetirAsync();

                bool kontrol = false;

                double MiktarVar;
                int BirimPntr = 0;

                // The selected unit name is mapped to its position among the stock's three units;
                // for example, selecting the name held in BIRIM_2_AD gives 2. A name that matches
                // none of them sends 0.
                if (StokDetay.BIRIM_1_AD == PckrBirim.SelectedItem.ToString())
                    BirimPntr = 1;
                else if (StokDetay.BIRIM_2_AD == PckrBirim.SelectedItem.ToString())
                    BirimPntr = 2;
                else if (StokDetay.BIRIM_3_AD == PckrBirim.SelectedItem.ToString())
                    BirimPntr = 3;

                bool MiktarVarmi = double.TryParse(EntryMiktar.Text, out MiktarVar);

                // The line is sent only when settings hold a stock code, the quantity parses as a
                // number, a unit is selected and a depot name is stored. If any of these fails,
                // kontrol stays false and the click does nothing, without a message.
                if (liste.First().StokKodu != null && liste.First().StokKodu != "" && MiktarVarmi && PckrBirim.SelectedIndex > -1)
                {
                    var Tarih = PickerTarihilk.Date;

                    if (liste.First().depoAdi != null && liste.First().depoAdi != "")
                    {
                        // For a stock with batch tracking, the batch entry must also be non-null.
                        if (StokDetay.PartiDetayTakibiVar)
                        {
                            if (EntryParti.Text != null)
                            {
                                kontrol = true;
                            }
                            else
                            {
                                kontrol = false;
                            }
                        }
                        else
                        {
                                kontrol = true;
                            
                        }

                    }
                }

                if (kontrol)
                {
                    var httpClient = new HttpClient();

                    httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // The document number comes from the current SayimaDevam, so after an add that
                    // returns a document number, later lines go out under that number. The date
                    // sent is trh1.
                    string url = $@"http://{Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu)}:{Sifrele.DBTdecrypt(liste.First().Port)}/api/EkoYeni/SayimEkle/?sym_evrakno={SayimaDevam.EvrakNo}&sym_depono={liste.First().depoID.ToString()}&sym_Stokkodu={ liste.First().StokKodu}&Tarih={trh1.ToString()}&Miktar={MiktarVar.ToString()}&BirimPntr={BirimPntr.ToString()}&PartiKodu={ liste.First().PartiKodu}&LotNo={(liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0")}&Barkodu={Uri.EscapeDataString(Barkod ?? "")}&user={liste.First().login_kul_adi}&sifre={liste.First().login_sifre}";
                    string icerik;
                    // A failed request shows a connection warning and returns, leaving the screen
                    // and SayimaDevam unchanged.
                    try
                    {
                        icerik = await httpClient.GetStringAsync(url);
                    }
                    catch (Exception)
                    {
                        await DisplayAlert("UYARI", "Sunucuya bağlanılamadı!", "TAMAM");
                        return;
                    }
                    // The server's reply replaces SayimaDevam entirely, including the document
                    // number and depot fields that Gelen_Veriler reads.
                    SayimaDevam = JsonConvert.DeserializeObject<SayimaDevam>(icerik);

                    // Once a document number exists, the date and depot are locked so that all
                    // lines of the document share them.
                    if (SayimaDevam.EvrakNo != null && SayimaDevam.EvrakNo != "")
                    {
                        PickerTarihilk.IsEnabled = false;

                        EntryDepo.IsEnabled = false;
                        BtnListele_Depo.IsEnabled = false;
                    }

                    // The list is refreshed before the top entries are cleared for the next stock.
                    SayimListesiGetir();

                    UstEkraniTemizle();
                }
            }
        }

        private void Btn_temizle_Clicked(object sender, EventArgs e)
        {
            UstEkraniTemizle();
        }

    }
}
