/*
 * Looks up a StokDetay record over HTTP and fills the VerilenSiparis SiparisUrunEkleme form with
 * it. Entry_kodu_Completed puts the typed code into the static Barkod field and calls
 * StokDetayGetir. StokDetayGetir builds a query from the first settings row and the static
 * StokKodu, PartiKodu and Barkod fields, then fills Entry_Miktar, Entry_kodu, EntryStokAdi and
 * PckrBirim. When at least one unit name exists, it makes a second request whose Col4 values fill
 * PckrDepo. The picker handlers copy the chosen unit's price into Entry_Brm_Fiyat and keep
 * birim_adi and depo_adi. VeritabaniTemizle blanks the saved fields of the first settings row.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    public partial class SiparisUrunEkleme : ContentPage
    {
        /// <summary>
        /// This is async void, so callers cannot await it and carry on while the requests are
        /// pending. A failure inside the try block ends the method and leaves the form filled only
        /// as far as it got.
        /// </summary>
        public async void StokDetayGetir(StokPartiBarkod StokPartiBarkod)
        {
            List<Ayar> liste = new List<Ayar>();
            liste = await App.Database.VerileriGetirAsync();

            // Maps the lookup mode to the number sent as StokPartiBarkod: Stok gives 0, Parti 1
            // and Barkod 2. Any other value stays 0.
            int secenek = 0;
            switch (StokPartiBarkod)
            {
                case StokPartiBarkod.Stok:
                    secenek = 0;
                    break;
                case StokPartiBarkod.Parti:
                    secenek = 1;
                    break;
                case StokPartiBarkod.Barkod:
                    secenek = 2;
                    break;
            }
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are decrypted from the first settings row. Only Barkod is escaped;
                // every other value goes in as it is. A null or empty LotNo is sent as 0.
                // Entry_kodu_Completed sets the static StokKodu and PartiKodu to null, and
                // concatenating null adds nothing, so both arrive empty.
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + StokKodu + "&PartiKodu=" + PartiKodu + "&LotNo=" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0") + "&Barkod=" + Uri.EscapeDataString(Barkod ?? "") + "&StokPartiBarkod=" + secenek + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var content = await client.GetStringAsync(url);
                StokDetay = JsonConvert.DeserializeObject<StokDetay>(content);
                if (StokDetay != null)
                {
                    vergi = StokDetay.PerakendeVergi.ToString();
                    // A positive KalanMiktar is prefilled with the N pattern, e.g. 3 becomes
                    // "3.00" in an en-US culture. Otherwise Entry_Miktar keeps its text and only
                    // receives focus.
                    if (StokDetay.KalanMiktar > 0)
                    {
                        Entry_Miktar.Text = string.Format("{0:N}", StokDetay.KalanMiktar);
                    }
                    else
                    {
                        Entry_Miktar.Focus();
                    }
                    Entry_kodu.Text = StokDetay.Barkodu;
                    EntryStokAdi.Text = StokDetay.Adi;
                    PckrBirim.Items.Clear();

                    // Each non-empty unit name is added once, checked in the order 1, 2, 3. If two
                    // slots share a name, the picker shows it once, and
                    // PckrBirim_SelectedIndexChanged prices it from the lower slot.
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

                    // The PckrDepo lookup runs only when at least one unit name was found.
                    if (PckrBirim.Items.Count > 0)
                    {
                        // SecilenBirimAdi is preselected when it is among the added names;
                        // otherwise the first unit is. This selection is what
                        // PckrBirim_SelectedIndexChanged reads to fill Entry_Brm_Fiyat.
                        if (StokDetay.SecilenBirimAdi != null)
                        {
                            if (PckrBirim.Items.Where(x => x == StokDetay.SecilenBirimAdi).FirstOrDefault() != null)
                            {
                                PckrBirim.SelectedItem = StokDetay.SecilenBirimAdi;
                            }
                            else
                            {
                                PckrBirim.SelectedIndex = 0;
                            }
                        }
                        else
                        {
                            PckrBirim.SelectedIndex = 0;
                        }

                        PckrDepo.Items.Clear();
                        client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                        // The code comes from the settings row's StokKodu, not from the static
                        // field or from StokDetay.
                        var urll = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/Getir_2/?code=" + liste.First().StokKodu + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                        var contentt = await client.GetStringAsync(urll);
                        StokBilgisiModel = JsonConvert.DeserializeObject<StokBilgisiModel>(contentt);
                        if (StokBilgisiModel != null)
                        {
                            if (StokBilgisiModel.StokBilgisiModel_DepolarMiktarli != null)
                            {
                                for (int i = 0; i < StokBilgisiModel.StokBilgisiModel_DepolarMiktarli.Count(); i++)
                                {
                                    // Col4 values are deduplicated, so several entries sharing one
                                    // value show once in PckrDepo.
                                    if (PckrDepo.Items.Where(x => x == StokBilgisiModel.StokBilgisiModel_DepolarMiktarli[i].Col4).FirstOrDefault() == null)
                                    {
                                        PckrDepo.Items.Add(StokBilgisiModel.StokBilgisiModel_DepolarMiktarli[i].Col4);
                                    }
                                }
                            }
                        }

                        if (PckrDepo.Items.Count > 0)
                        {
                            PckrDepo.SelectedIndex = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void Entry_kodu_Completed(object sender, EventArgs e)
        {
            try
            {
                List<Ayar> ayar = new List<Ayar>();
                ayar = await App.Database.VerileriGetirAsync();
                // Only codes longer than four characters start a lookup, e.g. 12345 does and 1234
                // does not. Nulling StokKodu and PartiKodu leaves the barcode as the only code
                // value in the query.
                if (Entry_kodu.Text.Length > 4)
                {
                    StokKodu = null;
                    PartiKodu = null;
                    Barkod = Entry_kodu.Text;
                    // The call is not awaited, so this handler returns before the form is filled.
                    StokDetayGetir(StokPartiBarkod.Barkod);
                }
            }
            catch (Exception)
            {

            }
        }

        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            int secilenIndex = PckrBirim.SelectedIndex;
            if (secilenIndex > -1)
            {
                // The price comes from the first slot whose name matches, checked 1, 2, 3. A name
                // that matches none of them sets "0".
                birim_adi = PckrBirim.Items[secilenIndex];

                if (StokDetay.BIRIM_1_AD == birim_adi)
                {
                    Entry_Brm_Fiyat.Text = string.Format("{0:N}", StokDetay.BIRIM_1_FIYAT);
                }
                else if (StokDetay.BIRIM_2_AD == birim_adi)
                {
                    Entry_Brm_Fiyat.Text = string.Format("{0:N}", StokDetay.BIRIM_2_FIYAT);
                }
                else if (StokDetay.BIRIM_3_AD == birim_adi)
                {
                    Entry_Brm_Fiyat.Text = string.Format("{0:N}", StokDetay.BIRIM_3_FIYAT);
                }
                else
                {
                    Entry_Brm_Fiyat.Text = "0";
                }

                birim_adi = PckrBirim.Items[secilenIndex];
            }
        }

        /// <summary>
        /// depo_adi keeps the last chosen PckrDepo text. Clearing the picker gives index -1 and
        /// leaves it unchanged.
        /// </summary>
        private void PckrDepo_SelectedIndexChanged(object sender, EventArgs e)
        {
            int secilenIndex = PckrDepo.SelectedIndex;
            if (secilenIndex > -1)
            {
                depo_adi = PckrDepo.Items[secilenIndex];
            }
        }

        /// <summary>
        /// Sets the first settings row's saved text fields to empty strings and Vergi to 0, then
        /// saves the row. The static fields and the form are not touched.
        /// </summary>
        private async void VeritabaniTemizle()
        {
            List<Ayar> ayar = new List<Ayar>();
            ayar = await App.Database.VerileriGetirAsync();
            Ayar SifreTemizle = await App.Database.IDileGetirAsync(ayar.First().ID);
            SifreTemizle.CariAdi = "";
            SifreTemizle.CariKodu = "";
            SifreTemizle.CariBakiye = "";
            SifreTemizle.CariTelefon = "";
            SifreTemizle.StokAdi = "";
            SifreTemizle.StokKodu = "";
            SifreTemizle.Birim = "";
            SifreTemizle.BirimFiyati = "";
            SifreTemizle.SorM_Adi = "";
            SifreTemizle.SorM_Kodu = "";
            SifreTemizle.Personel_Adi = "";
            SifreTemizle.Personel_Kodu = "";
            SifreTemizle.Barkodu = "";
            SifreTemizle.sayfa_adi = "";
            SifreTemizle.Vergi = 0;
            await App.Database.KaydetAsync(SifreTemizle);
        }
    }
}
