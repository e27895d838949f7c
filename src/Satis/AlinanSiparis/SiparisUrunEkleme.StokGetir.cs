/*
 * Fills the Satis SiparisUrunEkleme form from a StokDetay lookup that works through the first
 * saved settings row rather than through page fields. Entry_kodu_Completed stores the typed code
 * as that row's Barkodu. StokDetayGetir then reads StokKodu, PartiKodu, LotNo and Barkodu back
 * from the row for its request and writes the returned Adi and Kodu into the row. It fills the
 * form and PckrBirim, and a second request's Col4 values fill PckrDepo. The picker handlers set
 * Entry_Brm_Fiyat, birim_adi and depo_adi, and BirimFiyat_TextChanged strips a dot from the price
 * text. VeritabaniTemizle blanks the row's saved fields.
 */
using DranoTor.Enums;
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace DranoTor.Satis.AlinanSiparis
{
    public partial class SiparisUrunEkleme : ContentPage
    {
        /// <summary>
        /// The settings are read once, here. Later uses of liste still hold the values from before
        /// this method saves the new Adi and Kodu.
        /// </summary>
        public async void StokDetayGetir(StokPartiBarkod StokPartiBarkod)
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();


            int a = 0;



            // The lookup mode is sent as a number: Stok gives 0, Parti 1 and Barkod 2. Any other
            // value stays 0.
            switch (StokPartiBarkod)
            {
                case StokPartiBarkod.Stok:
                    a = 0;
                    break;
                case StokPartiBarkod.Parti:
                    a = 1;
                    break;
                case StokPartiBarkod.Barkod:
                    a = 2;
                    break;

            }

            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");

                // Every query value except host and port comes from the first settings row, and
                // only Barkodu is escaped. A null or empty LotNo is sent as 0.
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/StokGetirBarkodPartiStokKodunaGore/?StokKodu=" + liste.First().StokKodu + "&PartiKodu=" + liste.First().PartiKodu + "&LotNo=" + (liste.First().LotNo != null && liste.First().LotNo != "" ? liste.First().LotNo : "0") + "&Barkod=" + Uri.EscapeDataString(liste.First().Barkodu ?? "") + "&StokPartiBarkod=" + a + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                var contento = await client.GetStringAsync(url);
                StokDetay = JsonConvert.DeserializeObject<StokDetay>(contento);




                if (StokDetay != null)
                {
                    // The returned Adi and Kodu are saved to the settings row before the form is
                    // touched, so later reads of the row see this record.
                    Ayar piList = await App.Database.IDileGetirAsync(liste.First().ID);
                    piList.StokAdi = StokDetay.Adi;
                    piList.StokKodu = StokDetay.Kodu;
                    await App.Database.KaydetAsync(piList);

                    vergi = StokDetay.PerakendeVergi.ToString();


                    // A positive KalanMiktar is shown with the N pattern, e.g. 2.5 becomes "2.50"
                    // in an en-US culture. Otherwise Entry_Miktar keeps its text and receives
                    // focus.
                    if (StokDetay.KalanMiktar > 0)
                    {
                        Entry_Miktar.Text = String.Format("{0:N}", StokDetay.KalanMiktar);

                    }
                    else
                    {
                        Entry_Miktar.Focus();
                    }
                    Entry_kodu.Text = StokDetay.Barkodu;
                    EntryStokAdi.Text = StokDetay.Adi;


                    PckrBirim.Items.Clear();

                    // Each non-empty unit name is added once, in the order 1, 2, 3. A name
                    // repeated in a later slot is skipped.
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

                    if (PckrBirim.Items.Count > 0)
                    {
                        // SecilenBirimAdi is selected when the picker holds it; otherwise the
                        // first unit is. PckrBirim_SelectedIndexChanged reads this selection to
                        // set the price.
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
                        // code is liste's StokKodu as read at the top of the method, not the
                        // StokDetay.Kodu saved above.
                        var url2 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/Getir_2/?code=" + liste.FirstOrDefault().StokKodu + "&user=" + liste.FirstOrDefault().login_kul_adi + "&sifre=" + liste.FirstOrDefault().login_sifre;
                        var contento2 = await client.GetStringAsync(url2);
                        StokBilgisiModel = JsonConvert.DeserializeObject<StokBilgisiModel>(contento2);


                        // Repeated Col4 values are added once. PckrDepo is only filled when the
                        // response and its list are both present.
                        if (StokBilgisiModel != null && StokBilgisiModel.StokBilgisiModel_DepolarMiktarli != null)
                        {
                            for (int i = 0; i < StokBilgisiModel.StokBilgisiModel_DepolarMiktarli.Count(); i++)
                            {
                                if (PckrDepo.Items.Where(x => x == StokBilgisiModel.StokBilgisiModel_DepolarMiktarli[i].Col4).FirstOrDefault() == null)
                                {
                                    PckrDepo.Items.Add(StokBilgisiModel.StokBilgisiModel_DepolarMiktarli[i].Col4);
                                }
                            }
                        }



                        if (PckrDepo.Items.Count() > 0)
                        {
                            PckrDepo.SelectedIndex = 0;
                        }

                    }
                }

            }
            catch (Exception)
            {
            }
        }
        private async void Entry_kodu_Completed(object sender, EventArgs e)
        {

            try
            {

                List<Ayar> liste = new List<Ayar>();
                liste = await App.Database.VerileriGetirAsync();

                // Only text longer than four characters is looked up, e.g. 12345 and not 1234. A
                // null Text throws here and is caught.
                if (Entry_kodu.Text.Length > 4)
                {
                    // The barcode is saved before the lookup because StokDetayGetir reads Barkodu
                    // from the settings row, not from Entry_kodu.
                    Ayar piList = await App.Database.IDileGetirAsync(liste.First().ID);
                    piList.Barkodu = Entry_kodu.Text;
                    await App.Database.KaydetAsync(piList);
                   

                    // The call is not awaited; the handler ends while the requests run.
                    StokDetayGetir(StokPartiBarkod.Barkod);
                }

            }
            catch (Exception) { }

        }

        private void BirimFiyat_TextChanged(object sender, EventArgs e)
        {

            // Only the first '.' is removed on each call, e.g. "1.234,50" becomes "1234,50".
            if (Entry_Brm_Fiyat.Text.Contains("."))
            {
                var eski_deger = Entry_Brm_Fiyat.Text;
                var index_virgul = Entry_Brm_Fiyat.Text.IndexOf(".");
                var yeni_deger = eski_deger.Remove(index_virgul, 1);
                Entry_Brm_Fiyat.Text = yeni_deger;

            }
        }

        private void PckrBirim_SelectedIndexChanged(object sender, EventArgs e)
        {
            var a = PckrBirim.SelectedIndex;

            // Skips the update while StokDetay is null, e.g. if the selection changes before any
            // lookup has returned.
            if (a > -1 && StokDetay != null)
            {
                birim_adi = PckrBirim.Items[a];
                // A matching unit whose price is 0 leaves Entry_Brm_Fiyat empty rather than
                // showing "0,00". A name matching none of the three slots also gives "".
                if (StokDetay.BIRIM_1_AD == birim_adi)
                {
                    this.Entry_Brm_Fiyat.Text = StokDetay.BIRIM_1_FIYAT != 0 ? string.Format("{0:N}", StokDetay.BIRIM_1_FIYAT) : "";
                }
                else if (StokDetay.BIRIM_2_AD == birim_adi)
                {
                    this.Entry_Brm_Fiyat.Text = StokDetay.BIRIM_2_FIYAT != 0 ? string.Format("{0:N}", StokDetay.BIRIM_2_FIYAT) : "";
                }
                else if (StokDetay.BIRIM_3_AD == birim_adi)
                {
                    this.Entry_Brm_Fiyat.Text = StokDetay.BIRIM_3_FIYAT != 0 ? string.Format("{0:N}", StokDetay.BIRIM_3_FIYAT) : "";
                }
                else
                {
                    this.Entry_Brm_Fiyat.Text = "";
                }

                birim_adi = PckrBirim.Items[a];
            }

        }

        /// <summary>
        /// depo_adi keeps the last chosen text. Index -1, which clearing the picker produces,
        /// leaves it as it was.
        /// </summary>
        private void PckrDepo_SelectedIndexChanged(object sender, EventArgs e)
        {
            var a = PckrDepo.SelectedIndex;
            if (a > -1)
            {
                depo_adi = PckrDepo.Items[a];
            }
        }

        /// <summary>
        /// Blanks the first settings row's saved text fields and sets Vergi to 0 before saving, so
        /// the next lookup starts without the previous Barkodu or StokKodu.
        /// </summary>
        private async void VeritabaniTemizle()
        {

            List<Ayar> liste = await App.Database.VerileriGetirAsync();

            Ayar piList = await App.Database.IDileGetirAsync(liste.First().ID);

            piList.CariAdi = "";
            piList.CariKodu = "";
            piList.CariBakiye = "";
            piList.CariTelefon = "";
            piList.StokAdi = "";
            piList.StokKodu = "";
            piList.Birim = "";
            piList.BirimFiyati = "";
            piList.SorM_Adi = "";
            piList.SorM_Kodu = "";
            piList.Personel_Adi = "";
            piList.Personel_Kodu = "";
            piList.Barkodu = "";
            piList.sayfa_adi = "";
            piList.Vergi = 0;
            await App.Database.KaydetAsync(piList);
        }
    }
}
