/*
 * Looks up one stock item through the web API for the depot-to-depot transfer page and mirrors the
 * result into the first stored Ayar settings row, then refills the form from that row.
 * Gelen_Veriler builds a GET query from the row's stock, parti and lot values and the typed code,
 * and deserializes the reply into the StokDetay field. In barcode mode it copies the reply's
 * non-null fields into the row, saves the row and reads it back to fill the entries and the unit
 * picker. BirimiSec then reselects the stored unit, and the page's pending lines and both depots
 * are loaded. Temizle blanks the line fields on screen and in the row. VeritabaniTemizle blanks
 * more of the row and then awaits StoklariSil, which deletes this page's pending lines.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DranoTor.UretimDepo.DepolarArasiSevk
{
    public partial class DepoArasiSevk2 : ContentPage
    {
        private async void Gelen_Veriler()
        {
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Gradient);
            // Any exception is caught below, including First() on an empty settings table or a
            // failed HTTP call. The loading dialog is hidden there and again after the block, so
            // no path leaves it open.
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                // The lookup runs when either a stored stock code or a typed code exists. With
                // both empty, only the unit selection, the pending list and the depot fields are
                // refreshed.
                if ((liste.First().StokKodu != null && liste.First().StokKodu != "") || (Entry_kodu.Text != null && Entry_kodu.Text != ""))
                {
                    int SPBarkod = 0;
                    // The enum becomes the numeric query value: Stok is 0, Parti is 1 and Barkod
                    // is 2. Any other value keeps 0.
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            SPBarkod = 0;
                            break;
                        case StokPartiBarkod.Parti:
                            SPBarkod = 1;
                            break;
                        case StokPartiBarkod.Barkod:
                            SPBarkod = 2;
                            break;
                        default:
                            break;
                    }

                    // Null codes are sent as empty query values.
                    var stok_kodu = liste.First().StokKodu ?? "";
                    var parti_kodu = liste.First().PartiKodu ?? "";

                    var client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Host and port come from Sifrele.DBTdecrypt applied to the stored values. An
                    // empty lot is sent as "0". Only the barcode passes through UrlDeger, and the
                    // other values are appended as stored.
                    var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) +
                              "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/" +
                              "?StokKodu=" + (stok_kodu) +
                              "&PartiKodu=" + (parti_kodu) +
                              "&LotNo=" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0" ) +
                              "&Barkod=" + UrlDeger(Entry_kodu.Text) +
                              "&StokPartiBarkod=" + SPBarkod +
                              "&user=" + (liste.First().login_kul_adi) + "&sifre=" + (liste.First().login_sifre);


                    var content = await client.GetStringAsync(url);
                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(content);
                    
                    // The row is fetched again by its ID, so the edits below are saved onto the
                    // stored record itself.
                    var GelenVeri = await App.Database.IDileGetirAsync(liste.First().ID);
                    
                    // Only barcode mode writes the reply back. Each field is overwritten only when
                    // the reply carries a value, so a null keeps the stored one. KalanMiktar is
                    // stored as text.
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null)
                            {
                                GelenVeri.PartiKodu = StokDetay.PartiKodu;
                            }
                            if (StokDetay.LotNo != null)
                            {
                                GelenVeri.LotNo = StokDetay.LotNo;
                            }
                            if (StokDetay.Kodu != null)
                            {
                                GelenVeri.StokKodu = StokDetay.Kodu;
                            }
                            if (StokDetay.Adi != null)
                            {
                                GelenVeri.StokAdi = StokDetay.Adi;
                            }
                            if (StokDetay.KalanMiktar.HasValue)
                            {
                                GelenVeri.Miktar = StokDetay.KalanMiktar.ToString();
                            }
                            if (StokDetay.BIRIM_1_AD != null)
                            {
                                GelenVeri.Birim = StokDetay.BIRIM_1_AD;
                            }
                            break;
                        case StokPartiBarkod.Stok:
                            break;
                        case StokPartiBarkod.Parti:
                            break;
                        default:
                            break;
                    }
                    await App.Database.KaydetAsync(GelenVeri);

                    // Reading back after the save makes the form show the stored row. In Stok or
                    // Parti mode it therefore shows what was stored before, not the reply.
                    liste = await App.Database.VerileriGetirAsync();
                    EntryStokAdi.Text = liste.First().StokAdi;
                    // Parti and lot are joined with "-". Parti "P1" with an empty lot shows "P1-",
                    // and both empty show "-".
                    EntryPartiKodu.Text = (liste.First().PartiKodu != null && liste.First().PartiKodu != "" ? liste.First().PartiKodu : "") + "-" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "");
                    Entry_Miktar.Text = liste.First().Miktar;
                    // The code entry is replaced by the stored Barkodu, which this method never
                    // sets from the reply.
                    Entry_kodu.Text = liste.First().Barkodu;

                    // The picker is emptied first, and then up to three unit names are added.
                    // Empty and repeated names are skipped, so units "KG", "KG" and "" give one
                    // item.
                    PckrBirim.Items.Clear();

                    if (StokDetay != null)
                    {
                        if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "" && PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD).FirstOrDefault() == null)
                        {
                             PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
                        }
                        if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "" && PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD).FirstOrDefault() == null)
                        {
                            PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
                        }
                        if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "" && PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD).FirstOrDefault() == null)
                        {
                             PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
                        }
                    }
                }
                // This call runs whether or not the lookup ran. It is async void and not awaited,
                // so it finishes independently of the code below.
                BirimiSec();


                var eklenenler1 = await App.Database.IslemStoklariniGetir();
                // eklenenler is replaced only when this page has pending lines. Otherwise it keeps
                // its earlier content.
                if (eklenenler1.Where(x => x.EkleyenSayfa == EkleyenSayfa.DepolarArasiSevk).Count() > 0)
                {
                    eklenenler = eklenenler1.Where(x => x.EkleyenSayfa == EkleyenSayfa.DepolarArasiSevk).ToList();
                }


                // This uses the row read after the save when the lookup ran, or the first read
                // otherwise.
                depo1 = liste.First().depoAdi;
                depoId1 = liste.First().depoID.ToString();
                EntryKaynak.Text = depo1;

                depo2 = liste.First().depoAdi2;
                depoId2 = liste.First().depoID2.ToString();
                EntryHedefDepo.Text = depo2;

                yenile();
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
            }
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// The stored unit is selected only when it is non-empty and already in the picker.
        /// Otherwise the current selection stays.
        /// </summary>
        public async void BirimiSec()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            if (liste.First().Birim != null && liste.First().Birim != "" && PckrBirim.Items != null & PckrBirim.Items.Count > 0 && PckrBirim.Items.IndexOf(liste.First().Birim) > -1)
            {
                PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(liste.First().Birim);
            }
        }

        /// <summary>
        /// The screen fields are cleared first. The stored row's stock fields are then blanked and
        /// saved, StokDetay is replaced with an empty instance and focus returns to the code entry
        /// for the next input.
        /// </summary>
        private async void Temizle()
        {
            EntryPartiKodu.Text = "";
            Entry_kodu.Text = "";
            gelen_birim_degeri = "";
            PckrBirim.SelectedIndex = -1;
            PckrBirim.Items.Clear();
            Entry_Miktar.Text = "";
            EntryStokAdi.Text = "";
            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            var GelenVeri = await App.Database.IDileGetirAsync(liste.First().ID);
            GelenVeri.StokAdi = "";
            GelenVeri.StokKodu = "";
            GelenVeri.Birim = "";
            GelenVeri.BirimFiyati = "";
            GelenVeri.Barkodu = "";
            GelenVeri.PartiKodu = "";
            GelenVeri.LotNo = "";
            GelenVeri.Miktar = "";
            GelenVeri.Barkodu = "";
            GelenVeri.Birim = "";
            await App.Database.KaydetAsync(GelenVeri);
            StokDetay = new StokDetay();
            Entry_kodu.Focus();
        }

        /// <summary>
        /// Customer, stock, cost-center, staff, page and depot values are blanked, and tax and both
        /// depot IDs are zeroed. Fields not listed, such as the server and login values, stay. The
        /// pending lines are removed only after the save.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var GelenVeri = await App.Database.IDileGetirAsync(liste.First().ID);
            GelenVeri.CariAdi = "";
            GelenVeri.CariKodu = "";
            GelenVeri.CariBakiye = "";
            GelenVeri.CariTelefon = "";
            GelenVeri.StokAdi = "";
            GelenVeri.StokKodu = "";
            GelenVeri.Birim = "";
            GelenVeri.BirimFiyati = "";
            GelenVeri.SorM_Adi = "";
            GelenVeri.SorM_Kodu = "";
            GelenVeri.Personel_Adi = "";
            GelenVeri.Personel_Kodu = "";
            GelenVeri.Barkodu = "";
            GelenVeri.sayfa_adi = "";
            GelenVeri.Vergi = 0;
            GelenVeri.depoAdi = "";
            GelenVeri.depoAdi2 = "";
            GelenVeri.depoID = 0;
            GelenVeri.depoID2 = 0;
            GelenVeri.PartiKodu = "";
            GelenVeri.LotNo = "";
            GelenVeri.Miktar = "";
            GelenVeri.Barkodu = "";
            GelenVeri.Birim = "";
            await App.Database.KaydetAsync(GelenVeri);
            await StoklariSil();
        }

        /// <summary>
        /// eklenenler is reset to this page's pending lines, and each is deleted in turn. The field
        /// still holds the deleted items afterwards.
        /// </summary>
        public async Task StoklariSil()
        {
            var _eklenenler = await App.Database.IslemStoklariniGetir();
            eklenenler = _eklenenler.Where(x => x.EkleyenSayfa == EkleyenSayfa.DepolarArasiSevk).ToList();
            for (int i = 0; i < eklenenler.Count; i++)
            {
                await App.Database.IslemStokSil(eklenenler[i]);
            }
        }

    }
}
