/*
 * Shows a date-ranged report of one stored account's documents, plus that account's balance,
 * fetched from a server whose host and port come from the first locally stored Ayar record. The
 * constructor fills the document-type lookup table lst2 and wires the buttons, and OnAppearing
 * resets both date pickers to today and fills trh1 and trh2. SiparisGetir then sends trh1, trh2
 * and the stored account code to the server, turns each row's numeric EvrakTip into a type name
 * through lst2, and binds the rows. Tapping a row reverses that lookup, stores the type ID and
 * document number in the static fields, and opens PopupCari.
 */
using DranoTor.Modull;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DranoTor.MasterPage;

namespace DranoTor.Rapor.CarilerRaporu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cariler1 : ContentPage
    {
        public Cariler1()
        {
            // ListeDoldur must run before any fetch, because SiparisGetir indexes lst2 by the
            // numeric document type the server sends back.
            InitializeComponent();
            ListeDoldur();
            BtnCari.Clicked += BtnCari_Clicked;
            BtnGetir.Clicked += BtnGetir_Clicked;
            BtnTemizle.Clicked += BtnTemizle_Clicked;
             // Gets an empty string here, while the tap handler passes the page's enum name. In
             // both cases the star icon is then set from whether the returned list contains
             // MOBIL_RAPOR_Cariler.
             SetHizliErisim("");
        }
        /// <summary>
        /// Static, so these values outlive this page instance. The item-tap handler sets both just
        /// before PopupCari is pushed.
        /// </summary>
        public static string tiklanan_evrak_no = "";
        public static string tiklanan_EvrakTip = "";

        //hızlı erişime ekle
        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
           // Passes this page's own enum name so SetHizliErisim can refresh the icon from the list
           // HizliErisimGetir returns.
           SetHizliErisim(Enums.SAYFALAR.MOBIL_RAPOR_Cariler.ToString());
        }
        public async void SetHizliErisim(string _SAYFALAR)
        {
            // Depends on a MasterDetail page being first on the main page's modal stack. The
            // quick-access data is read through that page.
            MasterDetail masterDetail = Application.Current.MainPage.Navigation.ModalStack.FirstOrDefault() as MasterDetail;
            var hizliErisim = await masterDetail.HizliErisimGetir(_SAYFALAR);
            // FirstOrDefault gives null when MOBIL_RAPOR_Cariler is absent, and that null selects
            // the empty icon below.
            string stok = hizliErisim.Where(x => x == DranoTor.Enums.SAYFALAR.MOBIL_RAPOR_Cariler.ToString()).FirstOrDefault();
            if (stok != null)
            {
                HizliErisim.Source = "DOLU.png";
                // ClassId mirrors the icon state as the text "DOLU" or "BOS", so the current state
                // can be read without inspecting the image source.
                HizliErisim.ClassId = "DOLU";
            }
            else
            {
                HizliErisim.Source = "BOS.png";
                HizliErisim.ClassId = "BOS";
            }
        }

        /// <summary>
        /// Start and end dates in yyyy-MM-dd form, sent as the tarih1 and tarih2 query values.
        /// Tarih1/Tarih2 set them on appearing, and the picker handlers update them.
        /// </summary>
        public string trh1 = "";
        public string trh2 = "";
        /// <summary>
        /// Rows shown in liste_stokayrintisi. The same instance is cleared and refilled on every
        /// fetch rather than replaced.
        /// </summary>
        List<VeriModel> lst = new List<VeriModel>();
        /// <summary>
        /// Document-type lookup in which each entry's position equals its numeric ID. Forward
        /// lookups index it directly, and the tap handler searches it by name.
        /// </summary>
        List<PopupCariEvrak> lst2 = new List<PopupCariEvrak>();
        /// <summary>
        /// Appends IDs 0 to 136 in order, so lst2[n].ID is always n. For example, the server value
        /// "63" maps to lst2[63], which is "Satış Faturası".
        /// </summary>
        void ListeDoldur()
        {
            lst2.Add(new PopupCariEvrak{ID="0",EvrakTipiAdi="Alış Faturası"});
            lst2.Add(new PopupCariEvrak{ID="1",EvrakTipiAdi="Tahsilat Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="2",EvrakTipiAdi="Kasa Tahsilat Fişi"});
            lst2.Add(new PopupCariEvrak{ID="3",EvrakTipiAdi="Senet Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="4",EvrakTipiAdi="Çek Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="5",EvrakTipiAdi="Portföydeki Çek Karşılığı Nakit Kasa Tahsilat Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="6",EvrakTipiAdi="Portföydeki Senet Karşılığı Nakit Tahsilat Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="7",EvrakTipiAdi="Bankadan Kasaya Nakit Çekme Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="8",EvrakTipiAdi="Kasadan Bankaya Nakit Yatırma Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="9",EvrakTipiAdi="Kredi Virman Fişi"});
            lst2.Add(new PopupCariEvrak{ID="10",EvrakTipiAdi="Kredi Kabul Fişi"});
            lst2.Add(new PopupCariEvrak{ID="11",EvrakTipiAdi="Takas Çek Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="12",EvrakTipiAdi="Takas Çek Karşılıksız İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="13",EvrakTipiAdi="Takas Çek İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="14",EvrakTipiAdi="Takas Çek Ödeme Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="15",EvrakTipiAdi="Tahsile Senet Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="16",EvrakTipiAdi="Tahsilden Protestolu Portföye Senet İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="17",EvrakTipiAdi="Tahsil Senet İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="18",EvrakTipiAdi="Tahsildeki Senet Ödeme Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="19",EvrakTipiAdi="Teminata Çek Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="20",EvrakTipiAdi="Teminat Çek Karşılıksız İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="21",EvrakTipiAdi="Teminat Çek İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="22",EvrakTipiAdi="Teminattaki Çek Ödeme Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="23",EvrakTipiAdi="Teminata Senet Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="24",EvrakTipiAdi="Teminatdan Protestolu Portföye Senet İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="25",EvrakTipiAdi="Teminat Senet İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="26",EvrakTipiAdi="Teminat Senet Ödeme Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="27",EvrakTipiAdi="Verilen Firma Çeki Ödeme Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="28",EvrakTipiAdi="Verilen Firma Senedi Ödeme Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="29",EvrakTipiAdi="Açılış Fişi"});
            lst2.Add(new PopupCariEvrak{ID="30",EvrakTipiAdi="Değerli Kağıtlar Açılış Fişi"});
            lst2.Add(new PopupCariEvrak{ID="31",EvrakTipiAdi="Borç Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="32",EvrakTipiAdi="Alacak Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="33",EvrakTipiAdi="Genel Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="34",EvrakTipiAdi="Gelen Havale"});
            lst2.Add(new PopupCariEvrak{ID="35",EvrakTipiAdi="Gonderilen Havale"});
            lst2.Add(new PopupCariEvrak{ID="36",EvrakTipiAdi="Bankadan Firma Senet ödeme"});
            lst2.Add(new PopupCariEvrak{ID="37",EvrakTipiAdi="Kasa Masraf Fişi"});
            lst2.Add(new PopupCariEvrak{ID="38",EvrakTipiAdi="Bankadan Firma Çek Ödeme"});
            lst2.Add(new PopupCariEvrak{ID="39",EvrakTipiAdi="Protestolu Senet İade Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="40",EvrakTipiAdi="Karşılıksız Çek İade Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="41",EvrakTipiAdi="Mevduat Çek Karşılıksız İade"});
            lst2.Add(new PopupCariEvrak{ID="42",EvrakTipiAdi="Mevduat Senet prot İade"});
            lst2.Add(new PopupCariEvrak{ID="43",EvrakTipiAdi="Çek İade Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="44",EvrakTipiAdi="Senet İade Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="45",EvrakTipiAdi="Protestolu Senet İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="46",EvrakTipiAdi="Karşılıksız Çek İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="47",EvrakTipiAdi="Çek İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="48",EvrakTipiAdi="Senet İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="49",EvrakTipiAdi="Kasadan Kendi Ödeme Emrimizi Kapatma"});
            lst2.Add(new PopupCariEvrak{ID="50",EvrakTipiAdi="Bankadan Kendi Ödeme Emrimizi Kapatma"});
            lst2.Add(new PopupCariEvrak{ID="51",EvrakTipiAdi="Firma Kredi Kartı Ödeme"});
            lst2.Add(new PopupCariEvrak{ID="52",EvrakTipiAdi="Kasadan Müşteri Ödeme Sözü Kapatma"});
            lst2.Add(new PopupCariEvrak{ID="53",EvrakTipiAdi="Bankadan Müşteri Ödeme Sözü Kapatma"});
            lst2.Add(new PopupCariEvrak{ID="54",EvrakTipiAdi="Cari Hesap Kredi Kartı Ödeme"});
            lst2.Add(new PopupCariEvrak{ID="55",EvrakTipiAdi="Giriş Gider Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="56",EvrakTipiAdi="Giriş Serbest Meslek Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="57",EvrakTipiAdi="Müşteri Satıcı Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="58",EvrakTipiAdi="Bankalar Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="59",EvrakTipiAdi="Kur Farkı Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="60",EvrakTipiAdi="Pos Satış Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="61",EvrakTipiAdi="Stok Gider Pusulası"});
            lst2.Add(new PopupCariEvrak{ID="62",EvrakTipiAdi="Karşılıksız Portföyden Portföye Transfer"});
            lst2.Add(new PopupCariEvrak{ID="63",EvrakTipiAdi="Satış Faturası"});
            lst2.Add(new PopupCariEvrak{ID="64",EvrakTipiAdi="Tediye Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="65",EvrakTipiAdi="Kasa Tediye Fişi"});
            lst2.Add(new PopupCariEvrak{ID="66",EvrakTipiAdi="Senet Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="67",EvrakTipiAdi="Çek Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="68",EvrakTipiAdi="Protestolu Portföydeki Senet Karşılığı Nakit"});
            lst2.Add(new PopupCariEvrak{ID="69",EvrakTipiAdi="Karşılıksız Portföydeki Çek Karşılığı Nakit"});
            lst2.Add(new PopupCariEvrak{ID="70",EvrakTipiAdi="Kasalar Arası Çek Transfer Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="71",EvrakTipiAdi="Kasalar Arası Senet Transfer Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="72",EvrakTipiAdi="Kasalar Arası Karşılıksız Çek Transfer Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="73",EvrakTipiAdi="Kasalar Arası Protestolu Senet Transfer Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="74",EvrakTipiAdi="Karşılıksız Çıkan Çek Transfer Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="75",EvrakTipiAdi="Ödenmeyen Senet Transfer Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="76",EvrakTipiAdi="Açılış Çek Portföye Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="77",EvrakTipiAdi="Kredi Kartı Masraf Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="78",EvrakTipiAdi="Bankada Tahsildeki Senedi Cariye İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="79",EvrakTipiAdi="Bankada Teminattaki Senedi Cariye İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="80",EvrakTipiAdi="Bankada Tahsildeki Çeki Cariye İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="81",EvrakTipiAdi="Bankada Teminattaki Çeki Cariye İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="82",EvrakTipiAdi="Ödeme Emri Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="83",EvrakTipiAdi="Ödeme Emri Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="84",EvrakTipiAdi="Bankada Tahsildeki Protestolu Senedi Cariye İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="85",EvrakTipiAdi="Bankada Teminattaki Protestolu Senedi Cariye İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="86",EvrakTipiAdi="Bankada Tahsildeki Karşılıksız Çeki Cariye İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="87",EvrakTipiAdi="Bankada Teminattaki Karşılıksız Çeki Cariye İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="88",EvrakTipiAdi="Satis Serbest Meslek Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="89",EvrakTipiAdi="Döviz Alış Belgesi"});
            lst2.Add(new PopupCariEvrak{ID="90",EvrakTipiAdi="Döviz Satış Belgesi"});
            lst2.Add(new PopupCariEvrak{ID="91",EvrakTipiAdi="Grup Şirketler Arası Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="92",EvrakTipiAdi="Firma Havale Emri Kapatma"});
            lst2.Add(new PopupCariEvrak{ID="93",EvrakTipiAdi="Müşteri Havale Sözü Kapatma"});
            lst2.Add(new PopupCariEvrak{ID="94",EvrakTipiAdi="Personel Tahakkuk Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="95",EvrakTipiAdi="İthalat Masraf Yansıtma Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="96",EvrakTipiAdi="Finansal Kiralama Sözleşme Evrağı"});
            lst2.Add(new PopupCariEvrak{ID="97",EvrakTipiAdi="Cari Vade Farkı Sıfırlama Fişi"});
            lst2.Add(new PopupCariEvrak{ID="98",EvrakTipiAdi="Tahsil Edilen Avans Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="99",EvrakTipiAdi="Ödenen Avans Makbuzu"});
            lst2.Add(new PopupCariEvrak{ID="100",EvrakTipiAdi="Cari Borç Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="101",EvrakTipiAdi="Cari Alacak Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="102",EvrakTipiAdi="Cari Değerli Kağıt Değerleme Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="103",EvrakTipiAdi="Müşteri Kredi Kartı İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="104",EvrakTipiAdi="Bankalar Arası Kredi Kartı Transferi"});
            lst2.Add(new PopupCariEvrak{ID="105",EvrakTipiAdi="Alternatif Döviz Dönüşüm Farkı Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="106",EvrakTipiAdi="Amortisman Giderleştirme Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="107",EvrakTipiAdi="Hizmet Maliyeti Yansıtma Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="108",EvrakTipiAdi="Kredi Sözleşmesi Kabul Fişi"});
            lst2.Add(new PopupCariEvrak{ID="109",EvrakTipiAdi="Kredi Sözleşmesi Taksit Ödeme Fişi"});
            lst2.Add(new PopupCariEvrak{ID="110",EvrakTipiAdi="Kasalar Arası Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="111",EvrakTipiAdi="Kredi Kabul Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="112",EvrakTipiAdi="Kredi Geri Ödeme Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="113",EvrakTipiAdi="Kredi Gider Tahakkuku Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="114",EvrakTipiAdi="Kredi Ana Para Vadesi Değişim Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="115",EvrakTipiAdi="Kredi Gider Vadesi Değişim Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="116",EvrakTipiAdi="Dönemsel Hizmet Giderleştirme Gelirleştirme Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="117",EvrakTipiAdi="Dönemsel Hizmet Gelecek Yıldan Gelecek Aya Aktarma Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="118",EvrakTipiAdi="Firma Kredi Kartı İade Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="119",EvrakTipiAdi="Teminat Mektubu Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="120",EvrakTipiAdi="Teminat Mektubu Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="121",EvrakTipiAdi="Depozito Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="122",EvrakTipiAdi="Depozito Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="123",EvrakTipiAdi="Depozito Çekleri Portföye Transfer"});
            lst2.Add(new PopupCariEvrak{ID="124",EvrakTipiAdi="Depozito Senetleri Portföye Transfer"});
            lst2.Add(new PopupCariEvrak{ID="125",EvrakTipiAdi="Teminat Mektubu İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="126",EvrakTipiAdi="Teminat Mektubu İade Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="127",EvrakTipiAdi="Depozito İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="128",EvrakTipiAdi="Depozito İade Giriş Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="129",EvrakTipiAdi="Ödendiden Tahsile Müşteri Kredi Kartı İade Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="130",EvrakTipiAdi="Firma Reel Kredi Kartı Kesinleştirme Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="131",EvrakTipiAdi="Firma Reel Kredi Kartı Ödeme Virman Dekontu"});
            lst2.Add(new PopupCariEvrak{ID="132",EvrakTipiAdi="Müşteri Ödeme Sözü İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="133",EvrakTipiAdi="Kısmen Ödenen Senet Transfer Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="134",EvrakTipiAdi="Müşteri Havale Sözü İade Çıkış Bordrosu"});
            lst2.Add(new PopupCariEvrak{ID="135",EvrakTipiAdi="Kısmen Ödenen Çek Kasaları Arası Transfer"});
            lst2.Add(new PopupCariEvrak{ID="136",EvrakTipiAdi="Kısmen Ödenen Karşılıksız Çek Kasaları Arası Transfer"});
        }

        private void BtnTemizle_Clicked(object sender, EventArgs e)
        {
            // VeritabaniTemizle is not awaited, so the entry is blanked without waiting for the
            // record to be saved.
            VeritabaniTemizle();
            EntryCari.Text = "";
        }

        private void BtnGetir_Clicked(object sender, EventArgs e)
        {
            SiparisGetir();
        }

        private void BtnCari_Clicked(object sender, EventArgs e)
        {
            // Opens the shared account-selection page. When this page shows again, OnAppearing
            // re-reads the stored account name into EntryCari.
            Navigation.PushAsync(new DranoTor.Ortak.Cariler(""));
        }

        protected override async void OnAppearing()
        {
            // Runs on every return to this page as well, so both pickers and trh1/trh2 go back to
            // today each time.
            base.OnAppearing();
            Tarih1();
            Tarih2();
            List<Ayar> liste1 = await App.Database.VerileriGetirAsync();
            // Requires at least one stored Ayar record. A missing account name shows as empty
            // text.
            EntryCari.Text = liste1.First().CariAdi ?? "";
        }

        private async void SiparisGetir()
        {
            try
            {
                List<Ayar> liste = await App.Database.VerileriGetirAsync();
                string cari_id = "";
                // A null account code becomes empty, and the check below then stops with a warning
                // before any request is made.
                cari_id = liste.First().CariKodu ?? "";
                if (cari_id == "" || cari_id == null)
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("UYARI", "Lütfen Cari Seçiniz!", "Tamam");
                    return;
                }
                // lst is the same List on every run, and a bindable property ignores an assignment
                // of an unchanged reference. Setting it to null first makes the ListView re-read
                // the refilled list, and it also clears stale rows while loading.
                liste_stokayrintisi.ItemsSource = null;
                UserDialogs.Instance.ShowLoading("Cari Raporu Getiriliyor...", MaskType.Clear);
                var client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // The host and port are stored values passed through Sifrele.DBTdecrypt. The date
                // range, account code and stored login values are appended to the query as they
                // are.
                var url = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CarilerRaporu/?tarih1=" + trh1 + "&tarih2="+ trh2 + "&code=" + cari_id + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                // GetStringAsync throws on a non-success status. The outer catch then only hides
                // the loading dialog, and the list stays empty.
                var response = await client.GetStringAsync(url);
                List<VeriModel> veriler = JsonConvert.DeserializeObject<List<VeriModel>>(response);
                // Cleared only after a successful response, so a failed request does not remove
                // rows already held in lst.
                lst.Clear();
                foreach (var i in veriler)
                {
                    // EvrakTip arrives as numeric text and is replaced with the type name. A value
                    // outside 0 to 136 throws here, and the outer catch then drops the whole
                    // report.
                    i.EvrakTip = lst2[Convert.ToInt32(i.EvrakTip)].EvrakTipiAdi;
                    // CariAdi is reused as a sign column: "+" only for sales invoices and
                    // collection receipts. Every other type gets "-", so "Alış Faturası" (ID 0)
                    // shows "-".
                    if (i.EvrakTip == "Satış Faturası" || i.EvrakTip == "Tahsilat Makbuzu")
                    {
                        i.CariAdi = "+";
                    }
                    else
                    {
                        i.CariAdi = "-";
                    }
                    lst.Add(i);
                }
                // The loading dialog is hidden before binding, and the balance request below runs
                // without it.
                UserDialogs.Instance.HideLoading();
                liste_stokayrintisi.ItemsSource = lst;
                // Has its own try, so a failed balance request leaves the bound document list in
                // place and only hides the loading dialog.
                try
                {
                    string codes = liste.First().CariKodu ?? "";
                    if (codes != "")
                    {
                        // A second endpoint takes the same account code as deger and returns a
                        // single analysis object rather than a list.
                        var url2 = "http://" + Sifrele.DBTdecrypt(liste.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(liste.First().Port) + "/api/EkoYeni/CariAnalizGetir/?deger=" + codes + "&user=" + liste.First().login_kul_adi + "&sifre=" + liste.First().login_sifre;
                        var response3 = await client.GetStringAsync(url2);
                        var cari_sinif2 = JsonConvert.DeserializeObject<CariAnalizSinif>(response3);
                        // decimal.Parse and the "N" format both use the current culture. Under
                        // en-US, a balance of "1234.5" displays as "1,234.50".
                        LblTutar.Text = string.Format("{0:N}", decimal.Parse(cari_sinif2.BakiyeTutari));
                    }
                    return;
                }
                catch
                {
                    UserDialogs.Instance.HideLoading();
          
                }
            }
            catch
            {
                UserDialogs.Instance.HideLoading();
            }
        }
 
        /// <summary>
        /// Sets the start picker's range from a fixed earliest date up to tomorrow, selects today,
        /// and derives trh1 from today's date.
        /// </summary>
        private void Tarih1()
        {
            DateTime ertesi = DateTime.Now.AddDays(1);
            PickerTarihilk.MinimumDate = Convert.ToDateTime("2017-01-01");
            PickerTarihilk.MaximumDate = Convert.ToDateTime(ertesi);
            PickerTarihilk.Date = DateTime.Now;
            PickerTarihilk.Format = "dd/MM/yyyy";
            // Split(' ')[0] keeps only the date part when the short date string carries a time or
            // suffix after a space.
            string datekontrol = DateTime.Now.ToShortDateString().Split(' ')[0];
            string newdate = "";
            // With '/' separators, trh1 is today's date formatted invariantly as yyyy-MM-dd.
            // Otherwise the dotted short date is assumed to be day-first and is reordered.
            if (datekontrol.Contains('/'))
            {
                newdate = datekontrol.ToString().Replace("/", "-");
                string[] parcala = newdate.Split('-');
                trh1 = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                newdate = datekontrol.ToString().Replace(".", "-");
                string[] parcala = newdate.Split('-');
                // A short date of the form dd.MM.yyyy becomes dd-MM-yyyy, splits into [dd, MM,
                // yyyy], and is rebuilt as yyyy-MM-dd.
                trh1 = parcala[2] + "-" + parcala[1] + "-" + parcala[0];
            }
        }

        /// <summary>
        /// Does the same as Tarih1 for the end picker and trh2, so on appearing both ends of the
        /// range are today.
        /// </summary>
        private void Tarih2()
        {
            DateTime ertesi = DateTime.Now.AddDays(1);
            PickerTarihSon.MinimumDate = Convert.ToDateTime("2017-01-01");
            PickerTarihSon.MaximumDate = Convert.ToDateTime(ertesi);
            PickerTarihSon.Date = DateTime.Now;
            PickerTarihSon.Format = "dd/MM/yyyy";
            string datekontrol = DateTime.Now.ToShortDateString().Split(' ')[0];
            string newdate = "";
            if (datekontrol.Contains('/'))
            {
                newdate = datekontrol.ToString().Replace("/", "-");
                string[] parcala = newdate.Split('-');
                // Invariant culture keeps ASCII digits and the dash format whatever the device
                // culture is.
                trh2 = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                newdate = datekontrol.ToString().Replace(".", "-");
                string[] parcala = newdate.Split('-');
                // The parts are rebuilt in year-month-day order, matching the form trh2 has in the
                // '/' branch.
                trh2 = parcala[2] + "-" + parcala[1] + "-" + parcala[0];
            }
        }

        private void PickerTarihilk_DateSelected(object sender, DateChangedEventArgs e)
        {
            string tarih = e.NewDate.ToString().Replace(".", "-");
            string x = tarih.Substring(0, tarih.Length - 9);
            string[] parcala = x.Split('.', '/', '-');
            // trh1 comes straight from the picked date in invariant yyyy-MM-dd form, whatever the
            // device's date format is.
            trh1 = e.NewDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        [Obsolete]
        private async void liste_stokayrintisi_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // EvrakTip already holds the type name here, because SiparisGetir replaced the numeric
            // code when it loaded the rows.
            VeriModel item = e.Item as VeriModel;
            string deger = item.EvrakTip;
            // Reverses the lookup: a row shown as "Satış Faturası" yields ID "63". First()
            // requires the name to exist in lst2.
            tiklanan_EvrakTip = lst2.Where(x => x.EvrakTipiAdi == deger).First().ID;
            tiklanan_evrak_no = item.EvrakSira.ToString();
            // Both static fields are set before the popup is pushed.
            await PopupNavigation.PushAsync(new PopupCari());
        }

        private void PickerTarihSon_DateSelected(object sender, DateChangedEventArgs e)
        {
            string tarih = e.NewDate.ToString().Replace(".", "-");
            string x = tarih.Substring(0, tarih.Length - 9);
            string[] parcala = x.Split('.', '/', '-');
            // Same invariant yyyy-MM-dd conversion as the start picker, written to trh2 for the
            // end of the range.
            trh2 = e.NewDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Blanks the account name and code in the stored settings record. After this, SiparisGetir
        /// finds an empty code and stops with the "select account" warning.
        /// </summary>
        async void VeritabaniTemizle()
        {
            List<Ayar> liste = await App.Database.VerileriGetirAsync();
            // Re-reads the first record by its ID so that the save below updates that row.
            Ayar ayar = await App.Database.IDileGetirAsync(liste.First().ID);
            ayar.CariAdi = "";
            ayar.CariKodu = "";
            await App.Database.KaydetAsync(ayar);
        }
    }
}
