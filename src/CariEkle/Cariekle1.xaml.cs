/*
 * Collects a new current account from the form and sends it as one GET request to the server whose
 * host and port are decrypted from the first stored settings row. Each time the page appears it
 * checks the connection and session, and fills the account-type picker locally. It fills the
 * region, group and representative pickers from three server lists, and shows the country,
 * province, district and tax office names from settings. Picker selection handlers turn a chosen
 * display name back into a code held in bolge_kodu, grup_kodu or plasiyer_kodu. The save handler
 * reads those codes and Temizle resets them; settings, not the entries, supply the location and
 * tax office values sent.
 */
using Acr.UserDialogs;
using DranoTor.Depolar;
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.CariEkle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class Cariekle1 : ContentPage
    {
        /// <summary>
        /// Region code sent with the record. PckrBolge_SelectedIndexChanged sets it and Temizle
        /// resets it, so it is sent empty when no region has been chosen.
        /// </summary>
        public string bolge_kodu = "";
        public string grup_kodu = "";
        /// <summary>
        /// Representative code, copied from the TemsilciKodu of the person picked in PckrPlasiyer
        /// and sent as temsilci_kodu.
        /// </summary>
        public string plasiyer_kodu = "";
        /// <summary>
        /// Wires the button handlers once per page instance; the pickers are filled later, in
        /// OnAppearing, not here.
        /// </summary>
        public Cariekle1 ()
		{
			InitializeComponent ();
			BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            Btn_ileri.Clicked += Btn_ileri_Clicked;
            BtnListele_VergiDairesi.Clicked += BtnListele_VergiDairesi_Clicked;
            BtnListele_Il.Clicked += BtnListele_Il_Clicked;
            BtnListele_Ilce.Clicked += BtnListele_Ilce_Clicked;
            BtnListele_Ulke.Clicked += BtnListele_Ulke_Clicked;
        }

        private async void BtnListele_VergiDairesi_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new VergiDaireleri());
        }

        private async void BtnListele_Ulke_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Ulkeler());
        }

        private async void BtnListele_Il_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Iller());
        }

        private async void BtnListele_Ilce_Clicked(object sender, EventArgs e)
        {
            // The district list is scoped to the province code in the first settings row, so an
            // empty settings table makes First throw here.
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            await Navigation.PushAsync(new Ilceler(ayarlar.First().Il_Kodu));
        }

        private async void Btn_ileri_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The record is sent when at least one of code or tax number is filled; otherwise
                // the tap does nothing and shows no message.
                if (!string.IsNullOrEmpty(Entry_kodu.Text) || !string.IsNullOrEmpty(EntryVergiDaireNo.Text))
                {

                    string cari_baglanti_tipi = "0";
                   
                    // Turns codes that a selection handler may have copied as null from server
                    // data into empty strings before they are appended.
                    bolge_kodu = bolge_kodu ?? "";
                    plasiyer_kodu = plasiyer_kodu ?? "";
                    grup_kodu = grup_kodu ?? "";

                    // No selection leaves type 0. "Müşteri" gives 0, and any other item, which
                    // means "Satıcı", gives 1.
                    if (PckrCariTip.SelectedItem != null)
                    {
                        if (PckrCariTip.SelectedItem.ToString() == "Müşteri")
                        {
                            cari_baglanti_tipi = "0";
                        }
                        else
                        {
                            cari_baglanti_tipi = "1";
                        }

                    }
                   
                

                   
                    List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                    UserDialogs.Instance.ShowLoading("Cari  Ekleniyor...", MaskType.Clear);
                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // User-typed fields pass through Kodla, while codes, settings names and
                    // credentials are appended as they are. The movement type is always 0, and
                    // country, province, district and tax office code come from the first settings
                    // row rather than from the entries.
                    string url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/CariHesapEkleme/" +
                          "?cari_kod=" + Kodla(Entry_kodu.Text) + 
                          "&cariAdi=" + Kodla(Entry_adi.Text) +
                          "&vergiDairesi=" + ayarlar.First().VergiDairesi_Kodu + 
                          "&vergiDairesiNo=" + Kodla(EntryVergiDaireNo.Text) +
                          "&cari_hareket_tipi=" + 0 +
                          "&cari_baglanti_tipi=" + cari_baglanti_tipi +
                          "&telefon=" + Kodla(Entry_telefon.Text) +
                          "&ePosta=" + Kodla(Entry_eposta.Text) +
                           "&bolge_kodu=" + bolge_kodu +
                          "&grup_kodu=" + grup_kodu +
                          "&temsilci_kodu=" + plasiyer_kodu +
                          "&ulke=" + ayarlar.First().Ulke_Adi +
                          "&il=" + ayarlar.First().Il_Adi +
                          "&ilce=" + ayarlar.First().Ilce_Adi +
                          "&postaKodu=" + Kodla(Entry_postakodu.Text) +
                          "&adres=" + Kodla(Entry_adres.Text) +
                          "&user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
                    // The response body is not read. Any successful status counts as saved, and a
                    // failing status throws into the catch below.
                    string response = await client.GetStringAsync(url);
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("UYARI", "Kaydedildi!", "TAMAM");
                    // Clears the codes and main entries after a successful save so the next record
                    // starts fresh.
                    Temizle();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends here, including an empty settings table or a network failure.
                // HideLoading is called even when the loading dialog was never shown.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("UYARI", "Hatalı Kayıt!", "TAMAM");
            }



        }

        /// <summary>
        /// Percent-encodes a form value for the query string and treats null as empty. For example,
        /// "A B&amp;C" becomes "A%20B%26C", so an ampersand in user input cannot start a new
        /// parameter.
        /// </summary>
        private static string Kodla(string deger)
        {
            return Uri.EscapeDataString(deger ?? "");
        }

        /// <summary>
        /// Resets the three codes along with the pickers. Setting SelectedIndex to -1 is ignored by
        /// the selection handlers, so clearing only the pickers would leave the previous codes to
        /// be sent.
        /// </summary>
        private void Temizle()
        {
            bolge_kodu = "";
            grup_kodu = "";
            plasiyer_kodu = "";
            Entry_kodu.Text = "";
            EntryVergiDaireNo.Text = "";
            Entry_adi.Text = "";
            Entry_telefon.Text = "";
            PckrBolge.SelectedIndex = -1;
            PckrGrup.SelectedIndex = -1;
            PckrPlasiyer.SelectedIndex = -1;
        }

        private void Btn_Cikis_Clicked(object sender, EventArgs e)
        {
            // PopAsync is not awaited, so the handler returns before the page is removed.
            Navigation.PopAsync();
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        
        /// <summary>
        /// When offline it only shows a message. When online it fetches the account record for the
        /// stored credentials and, unless the decrypted host equals one fixed address, compares its
        /// OnlineKod with the stored one. A mismatch shows a warning and then ends the whole
        /// process.
        /// </summary>
        private async void Kontrol()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");
            }
            else
            {
                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + 
                    ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
                string response;
                try
                {
                    response = await client.GetStringAsync(url);
                }
                catch (Exception)
                {
                    // A failed request ends the check silently and leaves the page usable.
                    return;
                }
                KullaniciModel kul = JsonConvert.DeserializeObject<KullaniciModel>(response);
                if (Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) != "203.0.113.10" )
                {
                    if (kul.OnlineKod != ayarlar.First().OnlineKod)
                    {
                        await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                        var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                        currentProcess.Kill();
                    }
                   
                }
               


            }


          
        }

        /// <summary>
        /// The fill methods are async void and are not awaited, so the session check and the three
        /// server requests run side by side and may finish in any order. Gelen_Degerler re-reads
        /// settings on every appearance, so changed values show when the user returns to the page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Kontrol();
            CariTipDoldur();
            BolgeDoldur();
            GrupDoldur();
            PlasiyerDoldur();
            Gelen_Degerler();
        }

        /// <summary>
        /// Only the First calls are guarded, so an empty settings table leaves the entries as they
        /// were.
        /// </summary>
        private async void Gelen_Degerler()
        {
            List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
            try
            {
                EntryUlke.Text = ayarlar.First().Ulke_Adi;
                EntryIl.Text = ayarlar.First().Il_Adi;
                EntryIlce.Text = ayarlar.First().Ilce_Adi;
                EntryVergiDairesi.Text = ayarlar.First().VergiDairesi_Adi;
            }
            catch
            {

            }

           
        }
        private void CariTipDoldur()
        {
            // The Items.Count guard stops repeated appearances from adding duplicates. The same
            // guard in the server fill methods means each list is fetched only while its picker is
            // still empty.
            if (PckrCariTip.Items.Count > 0) return;
            PckrCariTip.Items.Add("Müşteri");
            PckrCariTip.Items.Add("Satıcı");
        }
        private async void BolgeDoldur()
        {
            if (PckrBolge.Items.Count > 0) return;
            try
            {
                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/CariBolgeler/?user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
                string response = await client.GetStringAsync(url);
                List<Urunler> cariList = JsonConvert.DeserializeObject<List<Urunler>>(response);
                // BolgeDegerleri keeps the rows in the same order as the picker items, so a
                // selected name can be mapped back to its code.
                BolgeDegerleri.Clear();
                foreach (Urunler item in cariList)
                {
                    PckrBolge.Items.Add(item.BolgeAdi);
                    BolgeDegerleri.Add(item);
                }
            }
            catch (Exception)
            {
            }



        }

        /// <summary>
        /// Each list holds the deserialized rows behind one picker, and the selection handlers
        /// search them by display name.
        /// </summary>
        private List<Urunler> BolgeDegerleri = new List<Urunler>();
        private  List<Urunler> GrupDegerleri = new List<Urunler>();
        private List<Urunler> PersonelDegerleri = new List<Urunler>();
        private async void GrupDoldur()
        {

            if (PckrGrup.Items.Count > 0) return;
            try
            {
                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/CariGruplar/?user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
                string response = await client.GetStringAsync(url);
                List<Urunler> cariList = JsonConvert.DeserializeObject<List<Urunler>>(response);
                GrupDegerleri.Clear();
                foreach (Urunler item in cariList)
                {
                    PckrGrup.Items.Add(item.GrupAdi);
                    GrupDegerleri.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }


        private async void PlasiyerDoldur()
        {

            if (PckrPlasiyer.Items.Count > 0) return;
            try
            {
                List<Ayar> ayarlar = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(ayarlar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ayarlar.First().Port) + "/api/EkoYeni/CariPersoneller/?user=" + ayarlar.First().login_kul_adi + "&sifre=" + ayarlar.First().login_sifre;
                string response = await client.GetStringAsync(url);
                List<Urunler> cariList = JsonConvert.DeserializeObject<List<Urunler>>(response);
                PersonelDegerleri.Clear();
                foreach (Urunler item in cariList)
                {
                    // The display name is first name and surname joined by one space; the
                    // selection handler rebuilds the same string to find the person.
                    PckrPlasiyer.Items.Add(item.PersonelAdi + " " + item.PersonelSoyadi);
                    PersonelDegerleri.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Selection has no effect here; Btn_ileri_Clicked reads PckrCariTip.SelectedItem directly
        /// when saving.
        /// </summary>
        private void PckrCariTip_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        private void PckrPlasiyer_SelectedIndexChanged(object sender, EventArgs e)
        {
            int secili_index = PckrPlasiyer.SelectedIndex;
            // Index -1, as set by Temizle, is ignored, so the code keeps its value until Temizle
            // clears it.
            if (secili_index > -1)
            {
                string isim = PckrPlasiyer.Items[secili_index];
                foreach (Urunler item
                                    in PersonelDegerleri)
                {
                    // Exact comparison of the full name. The loop does not stop at a match, so
                    // when two people share a full name the later one in the list sets the code.
                    if ((item.PersonelAdi + " " + item.PersonelSoyadi) == isim)
                    {
                        plasiyer_kodu = item.TemsilciKodu;
                    }
                }
            }


        }

        private void PckrBolge_SelectedIndexChanged(object sender, EventArgs e)
        {
            int secili_index = PckrBolge.SelectedIndex;

            if (secili_index > -1)
            {
                string isim = PckrBolge.Items[secili_index];
                foreach (Urunler item 
                    in BolgeDegerleri)
                {
                    // Matches each region whose name contains the selected text. The loop does not
                    // stop, so the last match in list order sets bolge_kodu.
                    if (item.BolgeAdi.Contains(isim))
                    {
                        bolge_kodu = item.BolgeKodu;
                    }
                }
            }
            
        }

        private void PckrGrup_SelectedIndexChanged(object sender, EventArgs e)
        {
            int secili_index = PckrGrup.SelectedIndex;
            if (secili_index > -1)
            {
                string isim = PckrGrup.Items[secili_index];
                foreach (Urunler item 
                    in GrupDegerleri)
                {
                    // Uses the same containment rule as regions: the last group whose name
                    // contains the selected text supplies grup_kodu.
                    if (item.GrupAdi.Contains(isim))
                    {
                        grup_kodu = item.GrupKodu;
                    }
                }
            }

        }

    }
}
