/*
 * Gives the sales-slip page a load and reset flow. Gelen_Veriler looks up stock details by stock
 * code, parti or barcode on the server, copies them into the first Ayar record in barcode mode,
 * then saves and re-reads it to fill the entries and unit picker. Unlike Sarf2's version, it also
 * keeps a target depot beside the source depot, filters pending lines by EkleyenSayfa.SatisFisi
 * and uses a gradient loading mask. Temizle clears the line-entry state. VeritabaniTemizle saves a
 * wider reset of the record and then removes this page's pending lines through StoklariSil.
 */
using Acr.UserDialogs;
using DranoTor.Enums;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;

namespace DranoTor.UretimDepo.SatisFisi
{
    public partial class SatisFisi2 : ContentPage
    {
        /// <summary>
        /// The overlay goes up before any await. Any exception inside the try skips the rest, and
        /// the overlay is hidden in both paths.
        /// </summary>
        private async void Gelen_Veriler()
        {
            UserDialogs.Instance.ShowLoading("Veriler Getiriliyor...", MaskType.Gradient);
            try
            {

                var liste = await App.Database.VerileriGetirAsync();
                // The server is asked only when a stock code is stored or the barcode entry has
                // text.
                if ((liste.First().StokKodu != null && liste.First().StokKodu != "") || (Entry_kodu.Text != null && Entry_kodu.Text != ""))
                {

                    // There is no default branch: a mode outside the three leaves tip at 0, the
                    // same value Stok sends.
                    int tip = 0;
                    switch (StokPartiBarkod)
                    {
                        case StokPartiBarkod.Stok:
                            tip = 0;
                            break;
                        case StokPartiBarkod.Parti:
                            tip = 1;
                            break;
                        case StokPartiBarkod.Barkod:
                            tip = 2;
                            break;
                    }

                    HttpClient hc = new HttpClient();
                    hc.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                    // The query carries the stored stock code, parti, lot, escaped barcode, mode
                    // number and saved login. A stored LotNo of L7 is sent as LotNo=L7, and an
                    // empty one as LotNo=0.
                    string url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu="
                       + liste.First().StokKodu + "&PartiKodu=" + liste.First().PartiKodu + "&LotNo=" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0") + "&Barkod=" + Uri.EscapeDataString(Entry_kodu.Text ?? "") + "&StokPartiBarkod="
                       + tip + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                    var kaynak = await hc.GetStringAsync(url);
                    StokDetay = JsonConvert.DeserializeObject<StokDetay>(kaynak);

                    // It is fetched by ID so that KaydetAsync updates the stored row.
                    var stk = await App.Database.IDileGetirAsync(liste.First().ID);
                    switch (StokPartiBarkod)
                    {
                        // Barcode mode alone fills the record from the reply, each field only when
                        // non-null. For a Stok or Parti lookup, the record is saved as it was.
                        case StokPartiBarkod.Barkod:
                            if (StokDetay.PartiKodu != null)
                            {
                                stk.PartiKodu = StokDetay.PartiKodu;
                            }

                            if (StokDetay.LotNo != null)
                            {
                                stk.LotNo = StokDetay.LotNo;
                            }

                            if (StokDetay.Kodu != null)
                            {
                                stk.StokKodu = StokDetay.Kodu;
                            }

                            if (StokDetay.Adi != null)
                            {
                                stk.StokAdi = StokDetay.Adi;
                            }

                            if (StokDetay.KalanMiktar != null)
                            {
                                stk.Miktar = StokDetay.KalanMiktar.ToString();
                            }

                            if (StokDetay.BIRIM_1_AD != null)
                            {
                                // Only the first unit becomes the record's Birim, which BirimiSec
                                // selects once the picker is filled.
                                stk.Birim = StokDetay.BIRIM_1_AD;
                            }
                            break;
                        case StokPartiBarkod.Stok:
                            break;
                        case StokPartiBarkod.Parti:
                            break;
                    }

                    await App.Database.KaydetAsync(stk);

                    liste = await App.Database.VerileriGetirAsync();
                    EntryStokAdi.Text = liste.First().StokAdi;
                    // With PartiKodu P1 and LotNo L7 the field shows P1-L7; with neither, it shows
                    // only the dash.
                    EntryPartiKodu.Text = (liste.First().PartiKodu != null && liste.First().PartiKodu != "" ? liste.First().PartiKodu : "")
                                          + "-" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "");
                    Entry_Miktar.Text = liste.First().Miktar;
                    Entry_kodu.Text = liste.First().Barkodu;

                    if (StokDetay != null)
                    {
                        if (StokDetay.BIRIM_1_AD != null && StokDetay.BIRIM_1_AD != "")
                        {
                            // The Where and FirstOrDefault check keeps a unit name from being
                            // added twice, also across repeated lookups, unless Temizle has
                            // cleared the items in between.
                            var k = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_1_AD).FirstOrDefault();
                            if (k == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_1_AD);
                            }
                        }

                        if (StokDetay.BIRIM_2_AD != null && StokDetay.BIRIM_2_AD != "")
                        {
                            var k = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_2_AD).FirstOrDefault();
                            if (k == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_2_AD);
                            }
                        }

                        if (StokDetay.BIRIM_3_AD != null && StokDetay.BIRIM_3_AD != "")
                        {
                            var k = PckrBirim.Items.Where(x => x == StokDetay.BIRIM_3_AD).FirstOrDefault();
                            if (k == null)
                            {
                                PckrBirim.Items.Add(StokDetay.BIRIM_3_AD);
                            }
                        }
                    }
                }

                // BirimiSec is not awaited, so it may set the selection after the lines below have
                // run.
                BirimiSec();

                var eklen_stoklar = await App.Database.IslemStoklariniGetir();
                // eklenenler is overwritten only when at least one sales-slip line exists;
                // otherwise, it keeps its previous contents.
                if (eklen_stoklar.Where(x => x.EkleyenSayfa == EkleyenSayfa.SatisFisi).ToList().Count > 0)
                {
                    eklenenler = eklen_stoklar.Where(x => x.EkleyenSayfa == EkleyenSayfa.SatisFisi).ToList();
                }

                depo1 = liste.First().depoAdi;
                depoId1 = liste.First().depoID.ToString();
                EntryKaynak.Text = depo1;

                // The target depot name and ID come from depoAdi2 and depoID2 and are shown in
                // EntryHedefDepo.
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

        public async void BirimiSec()
        {
            var liste1 = await App.Database.VerileriGetirAsync();
            // Selection happens only for a non-empty stored Birim found in a non-empty picker;
            // Birim ADET with items KG, ADET gives index 1.
            if (liste1.First().Birim != null && liste1.First().Birim != "" && PckrBirim.Items != null & PckrBirim.Items.Count > 0)
            {
                if (PckrBirim.Items.IndexOf(liste1.First().Birim) > -1)
                {
                    PckrBirim.SelectedIndex = PckrBirim.Items.IndexOf(liste1.First().Birim);
                }
            }
        }
        /// <summary>
        /// The on-screen fields are cleared before the first await. The record's stock fields are
        /// blanked and saved afterwards, and StokDetay is replaced by an empty one.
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

            var liste = await App.Database.VerileriGetirAsync();
            var ayar = await App.Database.IDileGetirAsync(liste.First().ID);
            ayar.StokAdi = "";
            ayar.StokKodu = "";
            ayar.Birim = "";
            ayar.BirimFiyati = "";
            ayar.Barkodu = "";
            ayar.PartiKodu = "";
            ayar.LotNo = "";
            ayar.Miktar = "";
            ayar.Barkodu = "";
            ayar.Birim = "";
            await App.Database.KaydetAsync(ayar);

            StokDetay = new StokDetay();

            Entry_kodu.Focus();
        }
        /// <summary>
        /// Clears the stock fields plus the Cari, SorM, Personel, sayfa_adi, Vergi and both depot
        /// fields, with IDs set to 0. It then awaits StoklariSil, so the record is saved before any
        /// line is deleted.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            var liste = await App.Database.VerileriGetirAsync();
            var ayar = await App.Database.IDileGetirAsync(liste.First().ID);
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
            ayar.Barkodu = "";
            ayar.sayfa_adi = "";
            ayar.Vergi = 0;
            ayar.depoAdi = "";
            ayar.depoAdi2 = "";
            ayar.depoID = 0;
            ayar.depoID2 = 0;
            ayar.PartiKodu = "";
            ayar.LotNo = "";
            ayar.Miktar = "";
            ayar.Barkodu = "";
            ayar.Birim = "";
            await App.Database.KaydetAsync(ayar);
            await StoklariSil();
        }
        /// <summary>
        /// Returns a Task so VeritabaniTemizle can await it. Afterwards, eklenenler still holds the
        /// sales-slip lines that were just deleted one by one.
        /// </summary>
        public async Task StoklariSil()
        {
            var kayitlar = await App.Database.IslemStoklariniGetir();
            eklenenler = kayitlar.Where(x => x.EkleyenSayfa == EkleyenSayfa.SatisFisi).ToList();
            for (int i = 0; i < eklenenler.Count; i++)
            {
                await App.Database.IslemStokSil(eklenenler[i]);
            }
        }
    }
}
