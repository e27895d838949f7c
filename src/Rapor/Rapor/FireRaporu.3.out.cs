/*
 * Posts to an endpoint named by a stored-procedure path and loads the returned rows into an
 * observable collection, striping them in alternating colours. It binds the subset matching the
 * search box to the list. FireModel keeps the full result, and each search rebuilds
 * filteredDataSource from it through FilterRecords, so searching does nothing until a load has
 * finished. Column labels double as filter state: a label whose text differs from its placeholder
 * counts as a chosen value and is copied into the shared prms object after loading. Each tap
 * handler puts the placeholder back and writes "0" into the matching prms field.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class FireRaporu : ContentPage
    {
        /// <summary>
        /// Toggles the list between shown and hidden on each tap; IsVisible is the only state, so
        /// two taps return it to where it started.
        /// </summary>
        void TapGestureRecognizer_Tapped_HizliErisim(System.Object sender, System.EventArgs e)
        {
            if (listView.IsVisible)
                listView.IsVisible = false;
            else
                listView.IsVisible = true;
        }
        public bool sure;
        bool merkez, depo, dept;
        /// <summary>
        /// Full, unfiltered result of the last non-empty load; it stays null until then, and
        /// OnFilterTextChanged relies on that to do nothing.
        /// </summary>
        public ObservableCollection<FireModel> FireModel { get; set; }
        /// <summary>
        /// Subset of FireModel that passed FilterRecords. It is replaced by a new collection each
        /// time rather than edited in place, and it is what the list is bound to.
        /// </summary>
        ObservableCollection<FireModel> filteredDataSource;

        public FireRaporu()
        {
            InitializeComponent();

            // "0" marks a parameter as unset; the tap handlers write the same value back, and the
            // load method overwrites only the fields whose label text was changed.
            prms.SrmMerkeziKodu = "0";
            prms.GiderKodu = "0";
            prms.StokAdi = "0";
            prms.GirisDepoKodu = "0";
            prms.CikisDepoKodu = "0";
            prms.ParaBirimi = "0";
            prms.StokKodu = "0";
            prms.SrmMerkeziAdi = "0";
            prms.DepoAdi = "0";
            prms.ProjeKodu = "0";
            prms.SubeAdi = "0";
            prms.Aciklama = "0";
            prms.MaliYil = "0";
            prms.YılAyTahmin = "0";

            sure = true;

            // Each label starts at its placeholder caption. These exact strings are compared later
            // to decide whether a filter is set, so a change here must be matched in the load
            // method and in the tap handlers. The GirişDepoAdı placeholder has no spaces, and its
            // comparisons use that same spelling.
            StokKodu.Text = "Stok Kodu";
            StokAdı.Text = "Stok Adı";
            ParaBirimi.Text = "Para Birimi";
            GirişDepoKodu.Text = "Giriş Depo Kodu";
            ÇıkışDepoKodu.Text = "Çıkış Depo Kodu";
            ProjeKodu.Text = "Proje Kodu";
            SrmMerkeziKodu.Text = "Srm Merkezi Kodu";
            GiderKodu.Text = "Gider Kodu";
            Tarih.Text = "Tarih";
            Yıl.Text = "Yıl";
            Ay.Text = "Ay";
            AyYıl.Text = "AyYıl";
            Açıklama.Text = "Açıklama";
            GiderAdı.Text = "Gider Adı";
            Miktar.Text = "Miktar";
            Birim.Text = "Birim";
            Tutar.Text = "Tutar";
            ÇıkışDepoAdı.Text = "Çıkış Depo Adı";
            GirişDepoAdı.Text = "GirişDepoAdı";
            ProjeAdı.Text = "Proje Adı";
            SrmMerkeziAdı.Text = "Srm Merkezi Adı";
            Title = title = "Fire Raporu";
        }

        /// <summary>
        /// Returns true for null or non-FireModel objects, so they are never dropped. Otherwise a
        /// row matches when the lower-cased search text is a substring of any of ten lower-cased
        /// fields; for example, "ab" matches a FisNo of "XAB1". An empty box gives "", which every
        /// non-null string contains, so all rows pass except one whose ten fields are all null.
        /// </summary>
        bool FilterRecords(object obj)
        {
            if (obj == null || !(obj is FireModel))
            {
                return true;
            }

            var item = obj as FireModel;
            var searchText = (filterText.Text ?? string.Empty).ToLower();

            // Null fields are skipped one by one, so empty fields alone never reject a row as long
            // as another field matches.
            if ((item.FisNo != null && item.FisNo.ToLower().Contains(searchText))
                || (item.PratikKod != null && item.PratikKod.ToLower().Contains(searchText))
                || (item.StokAdi != null && item.StokAdi.ToLower().Contains(searchText))
                || (item.SiparisNo != null && item.SiparisNo.ToLower().Contains(searchText))
                || (item.SiparisSira != null && item.SiparisSira.ToLower().Contains(searchText))
                || (item.StokGrupKod != null && item.StokGrupKod.ToLower().Contains(searchText))
                || (item.StokGrupAdi != null && item.StokGrupAdi.ToLower().Contains(searchText))
                || (item.CariKodu != null && item.CariKodu.ToLower().Contains(searchText))
                || (item.CariAdi != null && item.CariAdi.ToLower().Contains(searchText))
                || (item.BelgeNo != null && item.BelgeNo.ToLower().Contains(searchText))
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        void OnFilterTextChanged(object sender, EventArgs e)
        {
            // Typing before the first load finishes does nothing, because there is no data to
            // filter yet.
            if (FireModel == null)
                return;

            // A new collection is built and assigned instead of changing the bound one, so the
            // list rebinds once to the matching rows.
            filteredDataSource = new ObservableCollection<FireModel>(FireModel.Where(x => FilterRecords(x)));
            listView.ItemsSource = filteredDataSource;

            // Runs after ItemsSource is replaced, the same order the load method uses.
            ÖzetDegerleriniGuncelle();
        }
        /// <summary>
        /// Shows a loading overlay with the given text, but skips null or empty text and does
        /// nothing while another dialog is showing, so overlays are not stacked.
        /// </summary>
        void UyariMesaji(string Text)
        {
            if (!String.IsNullOrEmpty(Text))
            {
                if (!UserDialogs.Instance.IsShowing)
                {
                    UserDialogs.Instance.Loading(Text);
                }
            }
        }
        /// <summary>
        /// Short toast with white text on a dark grey-blue background (RGB 55, 71, 79).
        /// </summary>
        void Mesaj(string Text)
        {
            UserDialogs.Instance.Toast(new ToastConfig(Text)
            {
                MessageTextColor = System.Drawing.Color.White,
                BackgroundColor = System.Drawing.Color.FromArgb(55, 71, 79)
            });
        }

        /// <summary>
        /// Static, so the list is shared by every FireRaporu instance, and the latest
        /// IrsaliyeTurDoldur call decides its contents.
        /// </summary>
        static List<ComboBoxItems> compModel;
        /// <summary>
        /// Fetches definitions from Url + "/api/FiretanimAPI/GetFiretanim" and rebuilds compModel
        /// from them, mapping FisTuru to Id and Aciklama to Text.
        /// </summary>
        void IrsaliyeTurDoldur(string Url)
        {
            string tanimUrl = Url + "/api/FiretanimAPI/" + "GetFiretanim";

            MainPageViewModel MainPage = new MainPageViewModel();

            // The full URL is passed to GetIrsaliyeTur, and its Res is handed to GetFiretanim,
            // which returns null when there is nothing to list.
            var data = MainPage.GetIrsaliyeTur(tanimUrl);

            // compModel is reset before the result is checked, so after the alert on a null list
            // it stays empty instead of keeping older entries.
            compModel = new List<ComboBoxItems>();

            var list = new DranoTor.Rapor.Rapor.Helpers.Helper().GetFiretanim(data.Res);

            if (list == null)
            {
                UserDialogs.Instance.Alert("Kayıt bulunamadı");
                return;
            }

            foreach (var item in list)
            {
                compModel.Add(new ComboBoxItems { Id = item.FisTuru, Text = item.Aciklama });
            }
        }

        /// <summary>
        /// True for even numbers: 4 % 2 is 0, so result is 1 and converts to true, while 3 % 2 is
        /// 1, giving false. A negative odd number gives -1, which is not 0 either, so it is also
        /// false.
        /// </summary>
        public bool IsEven(int i)
        {
            int even;
            int result;
            even = (i % 2);
            if (even == 0)
            {
                result = 1;
            }
            else
            {
                result = 0;
            }
            return Convert.ToBoolean(result);
        }

        /// <summary>
        /// Posts to Url followed directly by the procedure name, with no body, so Url must already
        /// end with whatever separator the server expects. On a non-empty result it fills
        /// FireModel, binds the filtered rows, turns changed labels into prms values and then
        /// parses the summary label into more prms flags.
        /// </summary>
        async Task ObservableColFileVerileri(string Url, bool Excel, bool İletToast, string baslik, string Aciklama)
        {
            string spName = "[rapor].[RaporFire]";
            // The return value is discarded; the overlay is closed by HideLoading on both the
            // empty-result path and the success path.
            _ = UserDialogs.Instance.Loading("Veriler Yükleniyor");

            var client = new HttpClient();
            var response = await client.PostAsync(Url + spName, null);

            //Response
            var contents = await response.Content.ReadAsStringAsync();
            var responses = JsonConvert.DeserializeObject<Response<List<relatedSP>>>(contents);

            // An empty result leaves FireModel and the list as they were after any earlier load.
            if (responses.Res.Count == 0)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Kayıt bulunamadı");
                return;
            }

            // Replaced rather than cleared, so the bound filteredDataSource still holds the old
            // rows until it is rebuilt after the loop.
            FireModel = new ObservableCollection<FireModel>();

            // Rows grouped by Stok_Kodu, one group per distinct code, stored in
            // StokHareketleriGrouped.
            StokHareketleriGrouped = responses.Res.GroupBy(x => x.Stok_Kodu).ToList();
            // j runs one ahead of i. The first row has j = 1, which is odd, and gets the tinted
            // colour 239, 244, 248; the second has j = 2 and is white. The stripes therefore start
            // with a tinted row.
            int j = 0;

            for (int i = 0; i < responses.Res.Count; i++)
            {
                j++;
                if (IsEven(j))
                {
                    // Both branches copy the same fields and differ only in RowBackgroundColor.
                    // Some names differ between source and model: Miktar goes to MiktarWidth,
                    // DosyaAdi to DosyaDoc, Aciklama to Adres and ParaBirimi to ParaBrm, and
                    // MiktarHeight is fixed at 60.
                    FireModel.Add(new FireModel
                    {
                        FisNo = responses.Res[i].Fis_No,
                        PratikKod = responses.Res[i].Pratik_Kodu,
                        StokKodu = responses.Res[i].Stok_Kodu,
                        StokAdi = responses.Res[i].Stok_Adi,
                        MiktarWidth = responses.Res[i].Miktar,
                        MiktarHeight = 60,
                        Birim = responses.Res[i].Birim,
                        Tutar = responses.Res[i].Tutar,
                        BirimFiyat = responses.Res[i].BirimFiyat,
                        SiparisNo = responses.Res[i].Siparis_No,
                        SiparisSira = responses.Res[i].Siparis_Sira,
                        DovizBirim = responses.Res[i].Doviz_Birim,
                        Isk1 = responses.Res[i].Isk1,
                        Isk2 = responses.Res[i].Isk2,
                        Isk3 = responses.Res[i].Isk3,
                        Isk4 = responses.Res[i].Isk4,
                        Isk5 = responses.Res[i].Isk5,
                        Isk6 = responses.Res[i].Isk6,
                        Isk7 = responses.Res[i].Isk7,
                        Isk8 = responses.Res[i].Isk8,
                        Isk9 = responses.Res[i].Isk9,
                        Isk10 = responses.Res[i].Isk10,
                        KdvOran = responses.Res[i].KDV_Oran,
                        KdvDurum = responses.Res[i].KdvDurum,
                        KdvTutar = responses.Res[i].KdvTutar,
                        KdvDahilTutar = responses.Res[i].KdvDahilTutar,
                        KdvDahilBirimFiyat = responses.Res[i].KdvDahilBirimFiyat,
                        StokGrupKod = responses.Res[i].StokGrupKod,
                        StokGrupAdi = responses.Res[i].StokGrupAdi,
                        CariKodu = responses.Res[i].Cari_Kod,
                        CariAdi = responses.Res[i].CariAdi,
                        Tarih = responses.Res[i].Tarih,
                        BelgeNo = responses.Res[i].BelgeNo,
                        TicaretTur = responses.Res[i].TicaretTur,
                        TicaretId = responses.Res[i].TicaretId,
                        NeredenFisId = responses.Res[i].NeredenFisID,
                        NeredenTur = responses.Res[i].NeredenTur,
                        NereyeFisId = responses.Res[i].NereyeFisID,
                        NereyeTur = responses.Res[i].NereyeTur,
                        CtIsk1 = responses.Res[i].CtIsk1,
                        CtIsk2 = responses.Res[i].CtIsk2,
                        CtIsk3 = responses.Res[i].CtIsk3,
                        CtIsk4 = responses.Res[i].CtIsk4,
                        Doviz = responses.Res[i].Doviz,
                        Kur = responses.Res[i].Kur,
                        AltHarReslID = responses.Res[i].AltHarReslID,
                        TurHar = responses.Res[i].TurHar,
                        Row = responses.Res[i].Row,
                        KarNo = responses.Res[i].KarNo,
                        Fark = responses.Res[i].Fark,
                        ParaBrm = responses.Res[i].ParaBirimi,
                        DosyaDoc = responses.Res[i].DosyaAdi,
                        Adres = responses.Res[i].Aciklama,
                        IthalatUrun = responses.Res[i].IthalatUrun,
                        ItalatTutar = responses.Res[i].ItalatTutar,
                        IthalatBirim = responses.Res[i].IthalatBirim,
                        IthalatDoviz = responses.Res[i].IthalatDoviz,
                        FarkUsd = responses.Res[i].FarkUSD,
                        FarkTl = responses.Res[i].FarkTL,
                        FarkEur = responses.Res[i].FarkEUR,
                        FarkYuzde = responses.Res[i].FarkYuzde,
                        SubeKodu = responses.Res[i].SubeKodu,
                        RowBackgroundColor = Color.FromRgb(255, 255, 255)
                    });
                }
                else
                {
                    // Same mapping as the even branch, with the tinted background.
                    FireModel.Add(new FireModel
                    {
                        FisNo = responses.Res[i].Fis_No,
                        PratikKod = responses.Res[i].Pratik_Kodu,
                        StokKodu = responses.Res[i].Stok_Kodu,
                        StokAdi = responses.Res[i].Stok_Adi,
                        MiktarWidth = responses.Res[i].Miktar,
                        MiktarHeight = 60,
                        Birim = responses.Res[i].Birim,
                        Tutar = responses.Res[i].Tutar,
                        BirimFiyat = responses.Res[i].BirimFiyat,
                        SiparisNo = responses.Res[i].Siparis_No,
                        SiparisSira = responses.Res[i].Siparis_Sira,
                        DovizBirim = responses.Res[i].Doviz_Birim,
                        Isk1 = responses.Res[i].Isk1,
                        Isk2 = responses.Res[i].Isk2,
                        Isk3 = responses.Res[i].Isk3,
                        Isk4 = responses.Res[i].Isk4,
                        Isk5 = responses.Res[i].Isk5,
                        Isk6 = responses.Res[i].Isk6,
                        Isk7 = responses.Res[i].Isk7,
                        Isk8 = responses.Res[i].Isk8,
                        Isk9 = responses.Res[i].Isk9,
                        Isk10 = responses.Res[i].Isk10,
                        KdvOran = responses.Res[i].KDV_Oran,
                        KdvDurum = responses.Res[i].KdvDurum,
                        KdvTutar = responses.Res[i].KdvTutar,
                        KdvDahilTutar = responses.Res[i].KdvDahilTutar,
                        KdvDahilBirimFiyat = responses.Res[i].KdvDahilBirimFiyat,
                        StokGrupKod = responses.Res[i].StokGrupKod,
                        StokGrupAdi = responses.Res[i].StokGrupAdi,
                        CariKodu = responses.Res[i].Cari_Kod,
                        CariAdi = responses.Res[i].CariAdi,
                        Tarih = responses.Res[i].Tarih,
                        BelgeNo = responses.Res[i].BelgeNo,
                        TicaretTur = responses.Res[i].TicaretTur,
                        TicaretId = responses.Res[i].TicaretId,
                        NeredenFisId = responses.Res[i].NeredenFisID,
                        NeredenTur = responses.Res[i].NeredenTur,
                        NereyeFisId = responses.Res[i].NereyeFisID,
                        NereyeTur = responses.Res[i].NereyeTur,
                        CtIsk1 = responses.Res[i].CtIsk1,
                        CtIsk2 = responses.Res[i].CtIsk2,
                        CtIsk3 = responses.Res[i].CtIsk3,
                        CtIsk4 = responses.Res[i].CtIsk4,
                        Doviz = responses.Res[i].Doviz,
                        Kur = responses.Res[i].Kur,
                        AltHarReslID = responses.Res[i].AltHarReslID,
                        TurHar = responses.Res[i].TurHar,
                        Row = responses.Res[i].Row,
                        KarNo = responses.Res[i].KarNo,
                        Fark = responses.Res[i].Fark,
                        ParaBrm = responses.Res[i].ParaBirimi,
                        DosyaDoc = responses.Res[i].DosyaAdi,
                        Adres = responses.Res[i].Aciklama,
                        IthalatUrun = responses.Res[i].IthalatUrun,
                        ItalatTutar = responses.Res[i].ItalatTutar,
                        IthalatBirim = responses.Res[i].IthalatBirim,
                        IthalatDoviz = responses.Res[i].IthalatDoviz,
                        FarkUsd = responses.Res[i].FarkUSD,
                        FarkTl = responses.Res[i].FarkTL,
                        FarkEur = responses.Res[i].FarkEUR,
                        FarkYuzde = responses.Res[i].FarkYuzde,
                        SubeKodu = responses.Res[i].SubeKodu,
                        RowBackgroundColor = Color.FromRgb(239, 244, 248)
                    });
                }
            }
            // The current search text is applied at once, so a load with text already typed shows
            // only the matching rows.
            filteredDataSource = new ObservableCollection<FireModel>(FireModel.Where(x => FilterRecords(x)));

            listView.ItemsSource = filteredDataSource;
            listView.ItemTemplate = (DataTemplate)new FireModelTemplate();
            UserDialogs.Instance.HideLoading();

            ÖzetDegerleriniGuncelle();

            // From here the labels are read back: each label no longer at its placeholder is
            // copied into prms, and a "Key:value," piece is appended to aciklamalar.
            string aciklamalar = string.Empty;
            // Reset first so a value from a previous load is not carried over when its label is
            // back at the placeholder; Ay and AyYıl both write YılAyTahmin.
            prms.MaliYil = "0";
            prms.YılAyTahmin = "0";

            // The Yıl text goes to MaliYil without a numeric check.
            if (Yıl.Text != "Yıl")
            {

                aciklamalar += "Yıl:" + Yıl.Text.ToString() + ",";
                prms.MaliYil = Yıl.Text.ToString();
            }

            if (Ay.Text != "Ay")
            {
                // A numeric month becomes the current culture's month name: with Ay.Text "3" and a
                // Turkish culture, YılAyTahmin becomes "Mart". GetMonthName accepts 1 to 13 and
                // throws ArgumentOutOfRangeException for any other number.
                if (IsNumeric(Ay.Text))
                {
                    int AyId = Convert.ToInt32(Ay.Text);
                    DateTimeFormatInfo dfi = DateTimeFormatInfo.GetInstance(null);

                    aciklamalar += "Ay:" + dfi.GetMonthName(AyId) + ",";
                    prms.YılAyTahmin = dfi.GetMonthName(AyId);
                }
                else
                {
                    // Non-numeric text is copied unchanged.
                    aciklamalar += "Ay:" + Ay.Text.ToString() + ",";
                    prms.YılAyTahmin = Ay.Text.ToString();
                }
            }

            // Checked after Ay, so when both labels are set the AyYıl text is what stays in
            // YılAyTahmin.
            if (AyYıl.Text != "AyYıl")
            {

                aciklamalar += "AyYıl:" + AyYıl.Text.ToString() + ",";
                prms.YılAyTahmin = AyYıl.Text.ToString();
            }

            if (SrmMerkeziKodu.Text != "Srm Merkezi Kodu")
            {

                aciklamalar += "Srm Merkezi Kodu:" + SrmMerkeziKodu.Text.ToString() + ",";
                prms.SrmMerkeziKodu = SrmMerkeziKodu.Text.ToString();
            }

            if (ProjeKodu.Text != "Proje Kodu")
            {

                aciklamalar += "Proje Kodu:" + ProjeKodu.Text.ToString() + ",";
                prms.ProjeKodu = ProjeKodu.Text.ToString();

            }

            if (ÇıkışDepoKodu.Text != "Çıkış Depo Kodu")
            {

                aciklamalar += "Çıkış Depo Kodu:" + ÇıkışDepoKodu.Text.ToString() + ",";
                prms.CikisDepoKodu = ÇıkışDepoKodu.Text.ToString();
            }

            if (StokAdı.Text != "Stok Adı")
            {

                aciklamalar += "Stok Adı:" + StokAdı.Text.ToString() + ",";
                prms.StokAdi = StokAdı.Text.ToString();
            }

            if (GirişDepoKodu.Text != "Giriş Depo Kodu")
            {

                aciklamalar += "Giriş Depo Kodu:" + GirişDepoKodu.Text.ToString() + ",";
                prms.GirisDepoKodu = GirişDepoKodu.Text.ToString();
            }

            // ÇıkışDepoAdı and GirişDepoAdı both write prms.DepoAdi; GirişDepoAdı is checked
            // later, so its text wins when both are set.
            if (ÇıkışDepoAdı.Text != "Çıkış Depo Adı")
            {

                aciklamalar += "Çıkış Depo Adı:" + ÇıkışDepoAdı.Text.ToString() + ",";
                prms.DepoAdi = ÇıkışDepoAdı.Text.ToString();
            }

            if (ParaBirimi.Text != "Para Birimi")
            {
                aciklamalar += "Para Birimi:" + ParaBirimi.Text.ToString() + ",";
                prms.ParaBirimi = ParaBirimi.Text.ToString();
            }

            if (StokKodu.Text != "Stok Kodu")
            {
                aciklamalar += "Stok Kodu:" + StokKodu.Text.ToString() + ",";
                prms.StokKodu = StokKodu.Text.ToString();
            }

            if (SrmMerkeziAdı.Text != "Srm Merkezi Adı")
            {
                aciklamalar += "Srm Merkezi Adı:" + SrmMerkeziAdı.Text.ToString() + ",";
                prms.SrmMerkeziAdi = SrmMerkeziAdı.Text.ToString();
            }
            if (GirişDepoAdı.Text != "GirişDepoAdı")
            {
                aciklamalar += "Giriş Depo Adı:" + GirişDepoAdı.Text.ToString() + ",";
                prms.DepoAdi = GirişDepoAdı.Text.ToString();
            }
            // The Proje Adı text goes into prms.ProjeKodu after the Proje Kodu check, so it
            // replaces that value when both are set.
            if (ProjeAdı.Text != "Proje Adı")
            {
                aciklamalar += "Proje Adı:" + ProjeAdı.Text.ToString() + ",";
                prms.ProjeKodu = ProjeAdı.Text.ToString();
            }

            if (GiderKodu.Text != "Gider Kodu")
            {
                aciklamalar += "Gider Kodu:" + GiderKodu.Text.ToString() + ",";
                prms.GiderKodu = GiderKodu.Text.ToString();
            }

            if (Tarih.Text != "Tarih")
            {
                aciklamalar += "Tarih:" + Tarih.Text.ToString() + ",";
                prms.Tarih = Tarih.Text.ToString();
            }

            if (Açıklama.Text != "Açıklama")
            {
                aciklamalar += "Açıklama:" + Açıklama.Text.ToString() + ",";
                prms.Aciklama = Açıklama.Text.ToString();
            }

            if (GiderAdı.Text != "Gider Adı")
            {
                aciklamalar += "Gider Adı:" + GiderAdı.Text.ToString() + ",";
                prms.GiderAdı = GiderAdı.Text.ToString();
            }
            if (Miktar.Text != "Miktar")
            {
                aciklamalar += "Miktar:" + Miktar.Text.ToString() + ",";
                prms.Miktar = Miktar.Text.ToString();
            }

            if (Birim.Text != "Birim")
            {
                aciklamalar += "Birim:" + Birim.Text.ToString() + ",";
                prms.Birim = Birim.Text.ToString();
            }

            if (Tutar.Text != "Tutar")
            {
                aciklamalar += "Tutar:" + Tutar.Text.ToString() + ",";
                prms.Tutar = Tutar.Text.ToString();
            }

            // StartIndex is one less than First, so First = 1 and Last = 50 give "0" and "50".
            prms.StartIndex = (First - 1).ToString();
            prms.LastIndex = Last.ToString();

            // Drops everything up to the first line break plus one more character, then splits the
            // rest on commas. If there is no line break, IndexOf gives -1 and only the first
            // character is dropped.
            string[] title = ÖzetBilgileriniGöster.Text.Substring(ÖzetBilgileriniGöster.Text.IndexOf("\n") + 2).Split(',');

            // Stops before the last piece, which is whatever follows the final comma:
            // "x:112,y:1,z:true,w:13," gives five pieces, and i runs from 0 to 3.
            for (var i = 0; i < title.Length - 1; i++)
            {
                // Pieces are read by position, not by key. Each value is the text after the first
                // colon, or the whole piece if it has no colon.
                switch (i)
                {
                    case 0:
                        var stKartTuru = title[i].Substring(title[i].IndexOf(":") + 1);

                        // Only 112, 114 and 102 are copied; any other value leaves
                        // prms.StokKartTuru unchanged.
                        switch (stKartTuru)
                        {
                            case "112":
                                prms.StokKartTuru = "112";
                                break;
                            case "114":
                                prms.StokKartTuru = "114";
                                break;
                            case "102":
                                prms.StokKartTuru = "102";
                                break;
                            default:
                                break;
                        }
                        break;
                    case 1:
                        // Copied as it is, with no check.
                        prms.SiparisMi = title[i].Substring(title[i].IndexOf(":") + 1);
                        break;
                    case 2:
                        var kdvDurum = title[i].Substring(title[i].IndexOf(":") + 1);

                        // Only exact lower-case "true" or "false" is taken; "True" leaves KdvMi
                        // unchanged.
                        switch (kdvDurum)
                        {
                            case "false":
                                prms.KdvMi = "false";
                                break;
                            case "true":
                                prms.KdvMi = "true";
                                break;
                            default:
                                break;
                        }
                        break;
                    case 3:
                        var toplamdetay = title[i].Substring(title[i].IndexOf(":") + 1);

                        // Only 13 or 1 is copied into DetayMı; anything else leaves it unchanged.
                        switch (toplamdetay)
                        {
                            case "13":
                                prms.DetayMı = "13";
                                break;
                            case "1":
                                prms.DetayMı = "1";
                                break;
                            default:
                                break;
                        }
                        break;
                    // A fifth or later piece overwrites the SiparisMi value from position 1 with
                    // "undefined".
                    default:
                        prms.SiparisMi = "undefined";
                        break;
                }
            }
        }


        /// <summary>
        /// An instance field initializer, so it runs before the constructor body, and prms exists
        /// when the constructor fills it with "0".
        /// </summary>
        DranoTor.Rapor.Model.Parameters prms = new DranoTor.Rapor.Model.Parameters();

        /// <summary>
        /// Each Tapped handler below clears one filter. Only when its label shows a chosen value
        /// does it restore the placeholder and write "0" into the matching prms field, so tapping
        /// an unset label does nothing.
        /// </summary>
        void ParaBirimiTapped(System.Object sender, System.EventArgs e)
        {
            if (ParaBirimi.Text != "Para Birimi")
            {
                prms.ParaBirimi = "0";
                ParaBirimi.Text = "Para Birimi";
            }
        }

        void TutarTapped(System.Object sender, System.EventArgs e)
        {
            if (Tutar.Text != "Tutar")
            {
                prms.Tutar = "0";
                Tutar.Text = "Tutar";
            }
        }

        void BirimTapped(System.Object sender, System.EventArgs e)
        {
            if (Birim.Text != "Birim")
            {
                prms.Birim = "0";
                Birim.Text = "Birim";
            }
        }
        void MiktarTapped(System.Object sender, System.EventArgs e)
        {
            if (Miktar.Text != "Miktar")
            {
                prms.Miktar = "0";
                Miktar.Text = "Miktar";
            }
        }

        void AçıklamaTapped(System.Object sender, System.EventArgs e)
        {
            if (Açıklama.Text != "Açıklama")
            {
                prms.Aciklama = "0";
                Açıklama.Text = "Açıklama";
            }
        }

        void GiderAdıTapped(System.Object sender, System.EventArgs e)
        {
            if (GiderAdı.Text != "Gider Adı")
            {
                prms.GiderAdı = "0";
                GiderAdı.Text = "Gider Adı";
            }
        }
        void GiderKoduTapped(System.Object sender, System.EventArgs e)
        {
            if (GiderKodu.Text != "Gider Kodu")
            {
                prms.GiderKodu = "0";
                GiderKodu.Text = "Gider Kodu";
            }
        }
        void SrmMerkeziAdıTapped(System.Object sender, System.EventArgs e)
        {
            if (SrmMerkeziAdı.Text != "Srm Merkezi Adı")
            {
                prms.SrmMerkeziAdi = "0";
                SrmMerkeziAdı.Text = "Srm Merkezi Adı";
            }
        }
        void SrmMerkeziKoduTapped(System.Object sender, System.EventArgs e)
        {
            if (SrmMerkeziKodu.Text != "Srm Merkezi Kodu")
            {
                prms.SrmMerkeziKodu = "0";
                SrmMerkeziKodu.Text = "Srm Merkezi Kodu";
            }
        }
        void TarihTapped(System.Object sender, System.EventArgs e)
        {
            if (Tarih.Text != "Tarih")
            {
                prms.Tarih = "0";
                Tarih.Text = "Tarih";
            }
        }

        void YılTapped(System.Object sender, System.EventArgs e)
        {
            if (Yıl.Text != "Yıl")
            {
                prms.MaliYil = "0";
                Yıl.Text = "Yıl";
            }
        }

        /// <summary>
        /// Resetting YılAyTahmin also clears a value that came from AyYıl, because both labels
        /// share that field.
        /// </summary>
        void AyTapped(System.Object sender, System.EventArgs e)
        {
            if (Ay.Text != "Ay")
            {
                Ay.Text = "Ay";
                prms.YılAyTahmin = "0";
            }
        }

        void AyYılTapped(System.Object sender, System.EventArgs e)
        {
            if (AyYıl.Text != "AyYıl")
            {
                prms.YılAyTahmin = "0";
                AyYıl.Text = "AyYıl";
            }
        }

        void StokKoduTapped(System.Object sender, System.EventArgs e)
        {
            if (StokKodu.Text != "Stok Kodu")
            {
                prms.StokKodu = "0";
                StokKodu.Text = "Stok Kodu";
            }
        }

        void StokAdıTapped(System.Object sender, System.EventArgs e)
        {
            if (StokAdı.Text != "Stok Adı")
            {
                prms.StokAdi = "0";
                StokAdı.Text = "Stok Adı";
            }
        }

        void GirişDepoKoduTapped(System.Object sender, System.EventArgs e)
        {
            if (GirişDepoKodu.Text != "Giriş Depo Kodu")
            {
                prms.GirisDepoKodu = "0";
                GirişDepoKodu.Text = "Giriş Depo Kodu";
            }
        }

        /// <summary>
        /// Clears prms.DepoAdi, the same field ÇıkışDepoAdıTapped clears, so it removes whichever
        /// depot name was stored last.
        /// </summary>
        void GirişDepoAdıTapped(System.Object sender, System.EventArgs e)
        {
            if (GirişDepoAdı.Text != "GirişDepoAdı")
            {
                prms.DepoAdi = "0";
                GirişDepoAdı.Text = "GirişDepoAdı";
            }
        }

        void ÇıkışDepoKoduTapped(System.Object sender, System.EventArgs e)
        {
            if (ÇıkışDepoKodu.Text != "Çıkış Depo Kodu")
            {
                prms.CikisDepoKodu = "0";
                ÇıkışDepoKodu.Text = "Çıkış Depo Kodu";
            }
        }

        void ÇıkışDepoAdıTapped(System.Object sender, System.EventArgs e)
        {
            if (ÇıkışDepoAdı.Text != "Çıkış Depo Adı")
            {
                prms.DepoAdi = "0";
                ÇıkışDepoAdı.Text = "Çıkış Depo Adı";
            }
        }

        void ProjeKoduTapped(System.Object sender, System.EventArgs e)
        {
            if (ProjeKodu.Text != "Proje Kodu")
            {
                prms.ProjeKodu = "0";
                ProjeKodu.Text = "Proje Kodu";
            }
        }

        /// <summary>
        /// Clears prms.ProjeAdı; the load method stores the Proje Adı text in prms.ProjeKodu, which
        /// this handler leaves as it is.
        /// </summary>
        void ProjeAdıTapped(System.Object sender, System.EventArgs e)
        {
            if (ProjeAdı.Text != "Proje Adı")
            {
                prms.ProjeAdı = "0";
                ProjeAdı.Text = "Proje Adı";
            }
        }
    }
}
