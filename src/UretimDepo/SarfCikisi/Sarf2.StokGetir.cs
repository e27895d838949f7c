/*
 * Loads the stock-exit page's working state from the first locally stored Ayar record and keeps it
 * in step with the server. When a stock code or barcode is present, Gelen_Veriler asks the server
 * for stock details, writes them into that record in barcode mode, then saves, re-reads and
 * displays the record. After that it selects the stored unit, reloads this page's pending lines
 * and shows the source depot and expense. Temizle resets the line-entry fields and the record's
 * stock fields. VeritabaniTemizle resets more of the record, then deletes the pending lines
 * through StoklariSil, and liste.First() throws if the settings table is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using DranoTor.Modull;
using DranoTor.Enums;
using Newtonsoft.Json;
using System.Net.Http;

namespace DranoTor.UretimDepo.SarfCikisi
{
    public partial class Sarf2 : ContentPage
    {
        /// <summary>
        /// The loading overlay is shown before the first await. An exception anywhere in the try
        /// skips the remaining steps, and the overlay is hidden either way.
        /// </summary>
        private async void Gelen_Veriler()
        {
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Clear);
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                // With no stored stock code and an empty barcode entry, the server is not asked,
                // and the page shows only what the record already holds.
                if ((liste.First().StokKodu != null && liste.First().StokKodu != "") || (Entry_kodu.Text != null && Entry_kodu.Text != ""))
                {
                    int index = 0;
                    // Stok, Parti and Barkod are sent as 0, 1 and 2; any other value keeps 0.
                    switch (StokPartiBarkod)
                    {
                        case DranoTor.Enums.StokPartiBarkod.Stok:
                            index = 0;
                            break;
                        case DranoTor.Enums.StokPartiBarkod.Parti:
                            index = 1;
                            break;
                        case DranoTor.Enums.StokPartiBarkod.Barkod:
                            index = 2;
                            break;
                        default:
                            break;
                    }
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Host and port are read through Sifrele.DBTdecrypt, and an empty LotNo is
                    // sent as 0. The barcode is escaped, so an entry of A B goes out as A%20B and
                    // a null entry as an empty value.
                    string uri = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + liste.First().StokKodu + "&PartiKodu=" + liste.First().PartiKodu + "&LotNo=" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0") + "&Barkod=" + Uri.EscapeDataString(Entry_kodu.Text ?? "") + "&StokPartiBarkod=" + index.ToString() + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    string content = await client.GetStringAsync(uri);

                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(content);

                    // The record is fetched again by its ID so the save below writes to that same
                    // row.
                    var ay = await App.Database.IDileGetirAsync(liste.First().ID);
                    // Only barcode mode copies the reply into the record, and only its non-null
                    // values, so a reply with Adi null keeps the stored StokAdi. The Stok and
                    // Parti modes save the record unchanged.
                    switch (StokPartiBarkod)
                    {
                        case DranoTor.Enums.StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null)
                            {
                                ay.PartiKodu = StokDetay.PartiKodu;
                            }
                            if (StokDetay.LotNo != null)
                            {
                                ay.LotNo = StokDetay.LotNo;
                            }
                            if (StokDetay.Kodu != null)
                            {
                                ay.StokKodu = StokDetay.Kodu;
                            }
                            if (StokDetay.Adi != null)
                            {
                                ay.StokAdi = StokDetay.Adi;
                            }
                            if (StokDetay.KalanMiktar != null)
                            {
                                ay.Miktar = StokDetay.KalanMiktar.ToString();

                            }
                            if (StokDetay.BIRIM_1_AD != null)
                            {
                                ay.Birim = StokDetay.BIRIM_1_AD;

                            }
                            break;
                        case DranoTor.Enums.StokPartiBarkod.Stok:
                            break;
                        case DranoTor.Enums.StokPartiBarkod.Parti:
                            break;
                        default:
                            break;
                    }
                    await App.Database.KaydetAsync(ay);
                    // Re-reading after the save makes the entries show stored values, so a field
                    // the reply left null shows its earlier value.
                    liste = await App.Database.VerileriGetirAsync();
                    EntryStokAdi.Text = liste.First().StokAdi;
                    // Parti and lot are joined with a dash: P1 with an empty LotNo shows P1-, and
                    // both empty show a lone dash.
                    EntryPartiKodu.Text = (liste.First().PartiKodu != null && liste.First().PartiKodu != "" ? liste.First().PartiKodu : "") + "-" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "");
                    Entry_Miktar.Text = liste.First().Miktar;
                    Entry_kodu.Text = liste.First().Barkodu;
                    if (StokDetay != null)
                    {
                        // Each non-empty unit name is added only when the picker lacks it. So
                        // BIRIM_1_AD and BIRIM_2_AD both ADET give one item, and a repeated lookup
                        // of the same stock adds nothing.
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

                // BirimiSec is not awaited, so its selection may be applied after the steps below
                // have started.
                BirimiSec();

                List<Siparis_Model> eklenenler2 = await App.Database.IslemStoklariniGetir();
                // eklenenler is replaced only when this page has pending lines; with none, it
                // keeps its earlier contents.
                if (eklenenler2.Where(x => x.EkleyenSayfa == DranoTor.Enums.EkleyenSayfa.SarfCikisi).Count() > 0)
                {
                    eklenenler = eklenenler2.Where(x => x.EkleyenSayfa == DranoTor.Enums.EkleyenSayfa.SarfCikisi).ToList();
                }

                depo1 = liste.First().depoAdi;
                depoId1 = liste.First().depoID.ToString();
                EntryKaynak.Text = depo1;
                EntryMasraf.Text = liste.First().MasrafAdi;
                yenile();
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
            }
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Gelen birim bilgisine göre birimi seçer
        /// </summary>
        public async void BirimiSec()
        {
            // The unit is selected only when the record's Birim is non-empty and present among the
            // items. With Birim KG and items ADET, KG the index becomes 1; otherwise the selection
            // is left as it is.
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            if ((liste.First().Birim != null && liste.First().Birim != "" && PckrBirim.Items != null) && (PckrBirim.Items != null && PckrBirim.Items.Count > 0) && PckrBirim.Items.IndexOf(liste.First().Birim) > -1)
            { PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(liste.First().Birim); }
        }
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
            var ay = await App.Database.IDileGetirAsync(liste.First().ID);
            ay.StokAdi = "";
            ay.StokKodu = "";
            ay.Birim = "";
            ay.BirimFiyati = "";
            ay.Barkodu = "";
            ay.PartiKodu = "";
            ay.LotNo = "";
            ay.Miktar = "";
            ay.Barkodu = "";
            ay.Birim = "";
            await App.Database.KaydetAsync(ay);
            // A fresh empty StokDetay replaces the last reply, so later code no longer sees the
            // previous stock.
            StokDetay = new StokDetay();
            Entry_kodu.Focus();
        }
        /// <summary>
        /// Besides the stock fields, this blanks the Cari, SorM and Personel fields, sayfa_adi and
        /// Vergi, and both depots, whose IDs become 0. It saves the record before deleting the
        /// pending lines.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            var ay = await App.Database.IDileGetirAsync(liste.First().ID);
            ay.CariAdi = "";
            ay.CariKodu = "";
            ay.CariBakiye = "";
            ay.CariTelefon = "";
            ay.StokAdi = "";
            ay.StokKodu = "";
            ay.Birim = "";
            ay.BirimFiyati = "";
            ay.SorM_Adi = "";
            ay.SorM_Kodu = "";
            ay.Personel_Adi = "";
            ay.Personel_Kodu = "";
            ay.Barkodu = "";
            ay.sayfa_adi = "";
            ay.Vergi = 0;
            ay.depoAdi = "";
            ay.depoAdi2 = "";
            ay.depoID = 0;
            ay.depoID2 = 0;
            ay.PartiKodu = "";
            ay.LotNo = "";
            ay.Miktar = "";
            ay.Barkodu = "";
            ay.Birim = "";
            await App.Database.KaydetAsync(ay);
            await StoklariSil();
        }
        public async Task StoklariSil()
        {
            // eklenenler is replaced by this page's lines, and each is deleted in turn; the list
            // still holds them after the deletes.
            List<Siparis_Model> eklenenler2 = await App.Database.IslemStoklariniGetir();
            eklenenler = eklenenler2.Where(x => x.EkleyenSayfa == DranoTor.Enums.EkleyenSayfa.SarfCikisi).ToList();
            for (int i = 0; i < eklenenler.Count; i++)
            {
                await App.Database.IslemStokSil(eklenenler[i]);
            }
        }
    }
}
