/*
 * Builds a form for adding a customer or supplier account and sends it to a server as one GET
 * request. The host, port, login and stored location values come from the first record of the
 * local database. When the page appears, it checks the session against the server and loads the
 * region, group and salesperson pickers from three endpoints. It also fills the location entries
 * from the local record. The picker selection handlers turn each displayed name back into its code
 * and store it in a field. Btn_ileri_Clicked adds those codes to the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Syncfusion.XForms.Buttons;
using System.Diagnostics;
using DranoTor.Modull;
using DranoTor.Enums;
using DranoTor.MasterPage;

using Newtonsoft.Json;

namespace DranoTor.Cari
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CariEkle : ContentPage
    {
        /// <summary>
        /// These three fields hold the server codes for the region, group and salesperson picked on
        /// screen. The selection handlers set them, Temizle resets them to empty, and the submit
        /// handler appends them to the query without escaping.
        /// </summary>
        public string bolge_kodu = "";
        public string grup_kodu = "";
        public string plasiyer_kodu = "";

        /// <summary>
        /// Each list keeps the full deserialized records behind its picker. This lets a selected
        /// display text be matched back to the record's code.
        /// </summary>
        List<Urunler> BolgeDegerleri = new List<Urunler>();
        List<Urunler> GrupDegerleri = new List<Urunler>();
        List<Urunler> PersonelDegerleri = new List<Urunler>();
        public CariEkle()
        {
            InitializeComponent();
            BtnTemizle.Clicked += BtnTemizle_Clicked;
            Btn_Cikis.Clicked += Btn_Cikis_Clicked;
            Btn_ileri.Clicked += Btn_ileri_Clicked;
            BtnListele_VergiDairesi.Clicked += BtnListele_VergiDairesi_Clicked;
            BtnListele_Il.Clicked += BtnListele_Il_Clicked;
            BtnListele_Ilce.Clicked += BtnListele_Ilce_Clicked;
            BtnListele_Ulke.Clicked += BtnListele_Ulke_Clicked;


            // The icon state is set from whether the returned list contains this page's name. The
            // constructor passes an empty page argument, while the tap handler passes this page's
            // name.
            SetHizliErisim("");
        }

        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            SetHizliErisim(SAYFALAR.MOBIL_CARI_CariEkle.ToString());
        }

        public async void SetHizliErisim(string _SAYFALAR)
        {
            // The code expects the first page on the modal stack to be a MasterDetail and asks it
            // for the quick-access list.
            MasterDetail mas = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;

            List<string> hizliErisimler = await mas.HizliErisimGetir(_SAYFALAR);
            // ClassId is set to the same label as the image: DOLU when the list holds this page's
            // name, BOS otherwise.
            if (hizliErisimler.Where(x => x == SAYFALAR.MOBIL_CARI_CariEkle.ToString()).FirstOrDefault() != null)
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

        /// <summary>
        /// These buttons push selection pages. When this page shows again, OnAppearing refreshes
        /// the location entries from the local record.
        /// </summary>
        private async void BtnListele_VergiDairesi_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Depolar.VergiDaireleri());

        }

        private async void BtnListele_Ulke_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Depolar.Ulkeler());


        }

        private async void BtnListele_Il_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Depolar.Iller());


        }

        private async void BtnListele_Ilce_Clicked(object sender, EventArgs e)
        {
            // The district page receives the province code stored in the first local record.
            var islem1 = await App.Database.VerileriGetirAsync();

            await Navigation.PushAsync(new Depolar.Ilceler(islem1.First().Il_Kodu));

        }

        /// <summary>
        /// Escapes a value for a query string and turns null into an empty string. For example,
        /// "A&amp;B 1" becomes "A%26B%201".
        /// </summary>
        private static string Kodla(string deger)
        {
            return Uri.EscapeDataString(deger ?? "");
        }

        private async void Btn_ileri_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The request is sent when either the code or the tax number text is not exactly
                // empty. A null Text also passes this test.
                if (Entry_kodu.Text != "" || EntryVergiDaireNo.Text != "")
                {

                    string cari_baglanti_tipi = "0";

                    if (bolge_kodu == null)
                    {
                        bolge_kodu = "";

                    }
                    if (plasiyer_kodu == null)
                    {
                        plasiyer_kodu = "";

                    }
                    if (grup_kodu == null)
                    {
                        grup_kodu = "";

                    }

                    // Any selection other than "Müşteri" maps to "1". With nothing selected, the
                    // type stays "0".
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

                    var islem = await App.Database.VerileriGetirAsync();
                    // The loading mask appears only after the local record is read. Every later
                    // failure reaches the catch block, which hides the mask again.
                    UserDialogs.Instance.ShowLoading("Cari  Ekleniyor...", MaskType.Black);

                    HttpClient client = new HttpClient();
                    client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                    // Host and port are taken from the first local record through
                    // Sifrele.DBTdecrypt. Typed values go through Kodla. The tax office code,
                    // country, province, district, picker codes and login values are appended as
                    // stored, and cari_hareket_tipi is fixed at 0.
                    string url2 = "http://" + Sifrele.DBTdecrypt(islem.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islem.First().Port) + "/api/EkoYeni/CariHesapEkleme/?cari_kod=" + Kodla(Entry_kodu.Text) + "&cariAdi=" + Kodla(Entry_adi.Text) + "&vergiDairesi=" + islem.First().VergiDairesi_Kodu + "&vergiDairesiNo=" + Kodla(EntryVergiDaireNo.Text) + "&cari_hareket_tipi=0&cari_baglanti_tipi=" + cari_baglanti_tipi + "&telefon=" + Kodla(Entry_telefon.Text) + "&ePosta=" + Kodla(Entry_eposta.Text) + "&bolge_kodu=" + bolge_kodu + "&grup_kodu=" + grup_kodu + "&temsilci_kodu=" + plasiyer_kodu + "&ulke=" + islem.First().Ulke_Adi + "&il=" + islem.First().Il_Adi + "&ilce=" + islem.First().Ilce_Adi + "&postaKodu=" + Kodla(Entry_postakodu.Text) + "&adres=" + Kodla(Entry_adres.Text) + "&user=" + islem.First().login_kul_adi + "&sifre=" + islem.First().login_sifre + "";
                    // The response body is never read, so any call that returns without throwing
                    // counts as a successful save. An HTTP error status or a network failure makes
                    // GetStringAsync throw, which leads to the "Hatalı Kayıt!" alert.
                    var response = await client.GetStringAsync(url2);


                    UserDialogs.Instance.HideLoading();

                    await DisplayAlert("UYARI", "Kaydedildi!", "TAMAM");
                    // Temizle clears the code, tax number, name and phone entries and the three
                    // pickers. E-mail, postal code and address stay as typed.
                    Temizle();
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("UYARI", "Hatalı Kayıt!", "TAMAM");
            }
        }

        private void Temizle()
        {
            Entry_kodu.Text = "";
            EntryVergiDaireNo.Text = "";
            Entry_adi.Text = "";
            Entry_telefon.Text = "";
            PckrBolge.SelectedIndex = -1;
            PckrGrup.SelectedIndex = -1;
            PckrPlasiyer.SelectedIndex = -1;
            // The selection handlers ignore index -1, so resetting the pickers does not clear the
            // codes. They are reset here explicitly so a later save sends empty values.
            bolge_kodu = grup_kodu = plasiyer_kodu = "";
        }

        private void Btn_Cikis_Clicked(object sender, EventArgs e)
        {
            this.Navigation.PopAsync();
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            Temizle();
        }

        async void Kontrol()
        {
            // Without connectivity the user only sees an alert. Otherwise the server's user record
            // is fetched and its OnlineKod is compared with the one stored locally.
            var internet = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            if (internet == false)
            {

                await DisplayAlert("İnternet", "İnternet Bağlantınız yoktur. Lütfen cihazı internete bağlayınız.", "TAMAM");


            }
            else
            {
                try
                {
                var liste = await App.Database.VerileriGetirAsync();
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                string url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/YetkiKisimVeritabani3/?user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre + "";
                var response = await client.GetStringAsync(url);
                var _VeriTaban = JsonConvert.DeserializeObject<KullaniciModel>(response);





                // When the decrypted host differs from this fixed address and the two OnlineKod
                // values differ, the user is warned and the process is killed. Any request or
                // parsing failure is swallowed by the empty catch, so the page keeps running.
                if (Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) != "203.0.113.10" && (_VeriTaban.OnlineKod != liste.First().OnlineKod))
                {
                    await DisplayAlert("UYARI", "Bu hesabınıza başka bir cihaz tarafından giriş yapıldı! Uygulamadan Çıkılacak...", "TAMAM");
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                }
                catch (Exception)
                {
                }


            }


        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            // None of these async void calls is awaited. The session check, the three picker loads
            // and the location refresh run alongside each other and finish in no fixed order.
            Kontrol();

            CariTipDoldur();
            BolgeDoldur();
            GrupDoldur();
            PlasiyerDoldur();


            Gelen_Degerler();

        }

        private async void Gelen_Degerler()
        {
            // An empty local table makes First() throw inside the try. The catch swallows it and
            // leaves the entries unchanged.
            var islem = await App.Database.VerileriGetirAsync();

            try
            {
                EntryUlke.Text = islem.First().Ulke_Adi;
                EntryIl.Text = islem.First().Il_Adi;
                EntryIlce.Text = islem.First().Ilce_Adi;
                EntryVergiDairesi.Text = islem.First().VergiDairesi_Adi;


            }
            catch
            {

            }
        }


        void CariTipDoldur()
        {
            // The count guard stops repeated appearances from adding duplicate items. The three
            // loaders use the same guard, so a picker that loaded once is never refreshed, while
            // one whose load failed and stayed empty is retried on the next appearance.
            if (PckrCariTip.Items.Count > 0) return;
            PckrCariTip.Items.Add("Müşteri");
            PckrCariTip.Items.Add("Satıcı");

        }

        async void BolgeDoldur()
        {
            if (PckrBolge.Items.Count > 0) return;

            try
            {
            var islem = await App.Database.VerileriGetirAsync();

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            string url = "http://" + Sifrele.DBTdecrypt(islem.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islem.First().Port) + "/api/EkoYeni/CariBolgeler/?user=" + islem.First().login_kul_adi + "&sifre=" + islem.First().login_sifre + "";
            var response = await client.GetStringAsync(url);
            var bolgeler = JsonConvert.DeserializeObject<List<Urunler>>(response);
            // BolgeDegerleri is cleared before it is refilled, so it holds only the records behind
            // this load's picker items.
            BolgeDegerleri.Clear();
            foreach (var item in bolgeler)
            {
                // Each record's text goes into the picker while the record itself goes into the
                // list, in the same order.
                PckrBolge.Items.Add(item.BolgeAdi);
                BolgeDegerleri.Add(item);
            }
            }
            catch (Exception)
            {
            }
        }

        async void GrupDoldur()
        {
            if (PckrGrup.Items.Count > 0) return;

            try
            {
            var islem = await App.Database.VerileriGetirAsync();

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            string url = "http://" + Sifrele.DBTdecrypt(islem.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islem.First().Port) + "/api/EkoYeni/CariGruplar/?user=" + islem.First().login_kul_adi + "&sifre=" + islem.First().login_sifre + "";
            var response = await client.GetStringAsync(url);
            // The response is parsed with the same record type as regions and salespeople; only
            // GrupAdi and GrupKodu are used from it.
            var bolgeler = JsonConvert.DeserializeObject<List<Urunler>>(response);
            GrupDegerleri.Clear();

            foreach (var item in bolgeler)
            {
                PckrGrup.Items.Add(item.GrupAdi);
                GrupDegerleri.Add(item);
            }
            }
            catch (Exception)
            {
            }
        }

        async void PlasiyerDoldur()
        {
            if (PckrPlasiyer.Items.Count > 0) return;

            try
            {
            var islem = await App.Database.VerileriGetirAsync();

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
            string url = "http://" + Sifrele.DBTdecrypt(islem.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(islem.First().Port) + "/api/EkoYeni/CariPersoneller/?user=" + islem.First().login_kul_adi + "&sifre=" + islem.First().login_sifre + "";
            var response = await client.GetStringAsync(url);
            var bolgeler = JsonConvert.DeserializeObject<List<Urunler>>(response);
            PersonelDegerleri.Clear();

            foreach (var item in bolgeler)
            {
                // The display text is first name, a space and surname.
                // PckrPlasiyer_SelectedIndexChanged rebuilds the same string to find the match.
                PckrPlasiyer.Items.Add(item.PersonelAdi + " " + item.PersonelSoyadi);
                PersonelDegerleri.Add(item);
            }
            }
            catch (Exception)
            {
            }
        }



        private void PckrCariTip_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void PckrPlasiyer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Matching is by text, not by index, and the loop does not stop at the first hit. If
            // two records show the same text with codes 01 and 02, plasiyer_kodu ends up as 02. If
            // nothing matches, the previous code is kept.
            int SeciliIndeks = PckrPlasiyer.SelectedIndex;
            if (SeciliIndeks > -1)
            {
                string SeciliDeger = PckrPlasiyer.Items[SeciliIndeks];


                foreach (var item in PersonelDegerleri)
                {
                    if ((item.PersonelAdi + " " + item.PersonelSoyadi) == SeciliDeger)
                    {
                        plasiyer_kodu = item.TemsilciKodu;
                    }
                }


            }
        }

        private void PckrBolge_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Works like the salesperson handler: the last record whose BolgeAdi equals the
            // selected text supplies bolge_kodu.
            int SeciliIndeks = PckrBolge.SelectedIndex;
            if (SeciliIndeks > -1)
            {
                string SeciliDeger = PckrBolge.Items[SeciliIndeks];


                foreach (var item in BolgeDegerleri)
                {
                    if (item.BolgeAdi == SeciliDeger)
                    {
                        bolge_kodu = item.BolgeKodu;
                    }
                }


            }
        }

        private void PckrGrup_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The group code is resolved the same way from GrupAdi. Index -1, set by Temizle,
            // leaves grup_kodu untouched.
            int SeciliIndeks = PckrGrup.SelectedIndex;
            if (SeciliIndeks > -1)
            {
                string SeciliDeger = PckrGrup.Items[SeciliIndeks];


                foreach (var item in GrupDegerleri)
                {
                    if (item.GrupAdi == SeciliDeger)
                    {
                        grup_kodu = item.GrupKodu;
                    }
                }


            }
        }



    }
}
