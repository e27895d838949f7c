// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using System.Globalization;
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>Sales and purchase documents: open orders and their lines, document numbers, stock and customer movements of
/// invoices, dispatch notes and returns, e-dispatch records, document notes, new order lines, unit prices and tax codes.
/// The purchase pages (SatinAlma) call the same endpoints with the purchase form of the parameters.</summary>
public static class Satis
{
    public static void Map(WebApplication app, Tables t)
    {
        void Get(string name, Func<HttpRequest, User, IResult> answer) =>
            app.MapGet(Api.Route(name), (HttpRequest r) => Api.WithUser(t, r, u => answer(r, u)));
        static string Q(HttpRequest r, string key) => r.Query[key].ToString().Trim();
        static int I(HttpRequest r, string key, int bos = 0) => int.TryParse(Q(r, key).Trim('"', ' '), out int i) ? i : bos;

        // Open orders (sip_tip 0: from customers, 1: to suppliers) of a customer, warehouse, date range (yyyyMMdd) and number.
        Get("SiparisListesiGetir_Yeni", (r, u) =>
        {
            string tip = Q(r, "sip_tip") == "1" ? "Verilen" : "Alinan", cari = Q(r, "MusteriKodu"), seri = Q(r, "EvrakSeri");
            int depo = I(r, "DepoNo"), sira = I(r, "EvrakSira");
            bool acik = Q(r, "AcikmiKapalimi") != "Kapalı";
            return Api.Json(t.Siparisler
                .Where(s => s.Tip == tip && (cari.Length == 0 || Tables.Same(s.CariKodu, cari)) && (depo == 0 || s.DepoNo == depo)
                    && (sira == 0 || s.EvrakSira == sira) && (seri.Length == 0 || Tables.Same(s.EvrakSeri, seri))
                    && Tables.InAralik(s.Tarih, Q(r, "BaslamaTarihi"), Q(r, "BitisTarihi"))
                    && acik == (s.Durum != "Tamamlanan" && s.Satirlar.Any(l => l.Kalan > 0)))
                .OrderBy(s => s.Tarih).ThenBy(s => s.EvrakSira)
                .Select(s => new
                {
                    SiparisGuid = s.Guid, FirmaAdi = "", FirmaNo = "0", SiparisTarihi = s.Tarih, EvrakSeri = s.EvrakSeri, EvrakSira = s.EvrakSira,
                    MusteriKodu = s.CariKodu, CariAdi = t.Cari(s.CariKodu)?.Adi ?? "", SiparisMiktari = (int)s.Satirlar.Sum(l => l.Miktar),
                    TeslimMiktari = (int)s.Satirlar.Sum(l => l.TeslimMiktar), SiparisTutari = Math.Round(s.Tutar, 2), SiparisTeslimTarihi = s.Tarih,
                    AcikMiKapaliMi = acik ? "Açık" : "Kapalı", DepoNumarasi = s.DepoNo, DepoAdi = t.Depo(s.DepoNo)?.Adi ?? "", SiparisDurumu = s.Durum,
                    DovizCinsi = s.DovizCinsi, DovizKuru = 1.0, OdemePlani = s.OdemePlaniNo,
                }).ToList());
        });

        // The lines of one order (tip 0: from a customer, 1: to a supplier) with what is left to deliver.
        Get("SK_StokListesi", (r, u) =>
        {
            var s = t.Siparisler.FirstOrDefault(s => s.Tip == (Q(r, "tip") == "1" ? "Verilen" : "Alinan")
                && Tables.Same(s.EvrakSeri, Q(r, "evrakseri")) && s.EvrakSira == I(r, "evraksira"));
            return Api.Json(s == null ? [] : s.Satirlar.Where(l => l.Kalan > 0).Select(l => new
            {
                STOKADI = t.Stok(l.StokKodu)?.Adi ?? "", STOKKOD = l.StokKodu, BIRIMFIYAT = Tables.Para(l.BirimFiyat),
                MIKTAR = (long)Math.Round(l.Kalan), SIPARISGUID = s.Guid,
            }).ToList());
        });

        // Document numbers: the next free one of a serial; whether one is used ("1") or not ("0").
        Get("StokHareketleriSonEvrakNo", (r, u) => Api.Json(t.SonrakiEvrakSira(Q(r, "evraknoSeri"), "").ToString()));
        Get("StokHareketleriYapilirmi", (r, u) => Api.Json(t.StokHareketleri.Any(h => Tables.Same(h.EvrakSeri, Q(r, "evraknoSeri"))
            && h.EvrakSira == I(r, "evrakNosira") && h.EvrakTipKodu == I(r, "evrakTip")) ? 1 : 0));
        Get("CariHesapHareketleriYapilirMi", (r, u) => Api.Json(t.CariHareketleri.Any(h => Tables.Same(h.EvrakSeri, Q(r, "evraknoSeri"))
            && h.EvrakSira == I(r, "evrakNosira")) ? 1 : 0));
        Get("CariHesapSonEvrakNo", (r, u) => Api.Json((t.CariHareketleri.Where(h => Tables.Same(h.EvrakSeri, Q(r, "evraknoSeri")))
            .Select(h => h.EvrakSira).DefaultIfEmpty(0).Max() + 1).ToString()));
        // The last document of a serial (the one just saved), for its notes.
        Get("EvrakAciklamaEvrakNo", (r, u) => Api.Json(t.StokHareketleri.Where(h => Tables.Same(h.EvrakSeri, Q(r, "evrakseri")))
            .Select(h => h.EvrakSira).DefaultIfEmpty(0).Max()));

        // A stock by code (0), lot (1) or barcode (2), with its units, prices, tax code and quantity on hand.
        Get("StokGetirBarkodPartiStokKodunaGore", (r, u) =>
        {
            Stok? s = null; Barkod? b = null; Parti? p = null;
            switch (Q(r, "StokPartiBarkod"))
            {
                case "1":
                    p = t.Partiler.FirstOrDefault(x => Tables.Same(x.PartiKodu, Q(r, "PartiKodu")) && (I(r, "LotNo") == 0 || x.LotNo == I(r, "LotNo"))
                        && (Q(r, "StokKodu").Length == 0 || Tables.Same(x.StokKodu, Q(r, "StokKodu"))));
                    s = t.Stok(p?.StokKodu);
                    break;
                case "2":
                    if (t.StokBarkod(Q(r, "Barkod")) is { } sb) (s, b) = sb;
                    break;
                default:
                    s = t.Stok(Q(r, "StokKodu"));
                    break;
            }
            if (s == null) return Api.Json(null);
            Birim? Br(int i) => i < s.Birimler.Count ? s.Birimler[i] : null;
            double? Fiyat(int i) => Br(i) is { } x ? Math.Round(s.SatisFiyati(1) * x.Katsayi, 2) : null;
            return Api.Json(new
            {
                Kodu = s.Kodu, Adi = s.Adi, PerakendeVergi = VergiKodu(s.KdvOrani), ToptanVergi = VergiKodu(s.KdvOrani),
                BIRIM_1_AD = Br(0)?.Adi ?? s.Birim1, BIRIM_1_KATSAYI = Br(0)?.Katsayi ?? 1, BIRIM_1_FIYAT = Fiyat(0) ?? s.SatisFiyati(1),
                BIRIM_2_AD = Br(1)?.Adi ?? "", BIRIM_2_KATSAYI = Br(1)?.Katsayi, BIRIM_2_FIYAT = Fiyat(1),
                BIRIM_3_AD = Br(2)?.Adi ?? "", BIRIM_3_KATSAYI = Br(2)?.Katsayi, BIRIM_3_FIYAT = Fiyat(2),
                KalanMiktar = p == null ? t.StokMiktar(s.Kodu) : t.StokMiktar(s.Kodu, null, null, p.PartiKodu, p.LotNo),
                SecilenBirim = (b?.BirimNo ?? 1).ToString(), SecilenBirimAdi = Br((b?.BirimNo ?? 1) - 1)?.Adi ?? s.Birim1,
                SecilenBirimFiyati = Fiyat((b?.BirimNo ?? 1) - 1),
                Barkodu = b?.Kodu ?? s.Barkodlar.FirstOrDefault()?.Kodu ?? "", PartiKodu = p?.PartiKodu ?? "", LotNo = p?.LotNo.ToString() ?? "",
                DepoNo = 0, KaynakDepoNo = 0, HedefDepoNo = 0, PartiDetayTakibiVar = t.Partiler.Any(x => Tables.Same(x.StokKodu, s.Kodu)),
            });
        });
        // A stock's units as VeriModel (the other units' factors negative, as the app divides by them).
        Get("StokListesiBirimTipdnz", (r, u) =>
        {
            var s = t.Stok(Q(r, "code"));
            if (s == null) return Api.Json(new List<object>());
            string Ad(int i) => i < s.Birimler.Count ? s.Birimler[i].Adi : "";
            double K(int i) => i < s.Birimler.Count ? -s.Birimler[i].Katsayi : 0;
            return Api.Json(new List<object> { new
            {
                STOKKOD = s.Kodu, STOKADI = s.Adi, STOKBIRIM1AD = s.Birim1, STOKBIRIM2AD = Ad(1), STOKBIRIM3AD = Ad(2), STOKBIRIM4AD = Ad(3),
                STOKBIRIM1KATSAYI = 1.0, STOKBIRIM2KATSAYI = K(1), STOKBIRIM3KATSAYI = K(2), STOKBIRIM4KATSAYI = K(3),
            } });
        });
        // The sale price of one unit of a stock, as the page shows it (decimal comma).
        Get("BirimFiyatidnz", (r, u) =>
        {
            var s = t.Stok(Q(r, "code"));
            var b = s?.Birimler.FirstOrDefault(x => Tables.Same(x.Adi, Q(r, "birim")));
            return Api.Json(s == null ? "0" : (s.SatisFiyati(1) * (b?.Katsayi ?? 1)).ToString("0.00", Rapor.Tr));
        });
        Get("ToptanVergi", (r, u) => Api.Json(t.Stok(Q(r, "stokKodu")) is { } s ? VergiKodu(s.KdvOrani).ToString() : "0"));

        // Customer movement of an invoice (Evraktip 63, or 0 from the purchase pages; CariTip 0 sale, 1 purchase; NormalIade 1 return),
        // a collection (1) or a payment (64). An invoice's amount is its net plus the VAT amounts Cha_Vergi1..4.
        Get("CariHesapHareketleriKayit", (r, u) =>
        {
            int evrakTip = I(r, "Evraktip");
            bool iade = Q(r, "NormalIade") == "1", alis = Q(r, "CariTip") == "1";
            double meblag = Sayi(Q(r, "Meblag")), kdv = Enumerable.Range(1, 4).Sum(i => Sayi(Q(r, "Cha_Vergi" + i)));
            string tip = evrakTip switch
            {
                1 => HareketTip.Tahsilat,
                64 => HareketTip.Odeme,
                _ => alis ? (iade ? HareketTip.AlisIadeFaturasi : HareketTip.AlisFaturasi) : (iade ? HareketTip.SatisIadeFaturasi : HareketTip.SatisFaturasi),
            };
            double tutar = evrakTip is 1 or 64 ? meblag : meblag + kdv;
            bool borc = tip is HareketTip.SatisFaturasi or HareketTip.AlisIadeFaturasi or HareketTip.Odeme;
            string seri = Q(r, "EvrakNoSeri");
            int sira = I(r, "EvrakNoSira", t.CariHareketleri.Where(h => Tables.Same(h.EvrakSeri, seri)).Select(h => h.EvrakSira).DefaultIfEmpty(0).Max() + 1);
            t.CariHareketleri.Add(new CariHareket
            {
                Id = t.NextCariHareketId(), Tarih = Tables.Tarih(Q(r, "Tarih")) ?? DateTime.Today, EvrakSeri = seri, EvrakSira = sira, Tip = tip,
                CariKodu = Q(r, "CariKod"), Borc = borc ? tutar : 0, Alacak = borc ? 0 : tutar, DovizCinsi = (byte)I(r, "ChaDCins"),
                KasaKodu = Bos(Q(r, "KasaKodu")), PersonelKodu = Bos(Q(r, "plasiyer_kodu")) ?? t.Cari(Q(r, "CariKod"))?.TemsilciKodu, Aciklama = Bos(Q(r, "Aciklama")),
            });
            return Api.Json(Guid.NewGuid().ToString());
        });

        // A stock movement line. Evraktip 1 (dispatch) and 4 (invoice) take goods out, 13 and 3 bring them in; with NormalIade=1,
        // 4 is a sales return (in) and 3 a purchase return (out). A line of an order (SiparisGuid) counts as delivered.
        Get("StokHareketKaydet", (r, u) =>
        {
            int evrakTip = I(r, "Evraktip");
            bool iade = Q(r, "NormalIade") == "1";
            string tip = (evrakTip, iade) switch
            {
                (1, false) or (4, false) => HareketTip.Satis,
                (4, true) or (13, true) => HareketTip.SatisIade,
                (3, true) or (1, true) => HareketTip.AlisIade,
                _ => HareketTip.Alis,
            };
            bool giris = tip is HareketTip.Alis or HareketTip.SatisIade;
            int depo = I(r, "DepoNo", 1) is > 0 and var d ? d : 1;
            double miktar = Math.Abs(Sayi(Q(r, "Miktar"))), tutar = Math.Abs(Sayi(Q(r, "Tutar")));
            string stokKodu = Q(r, "StokKod"), seri = Q(r, "EvrakNoSeri");
            var stok = t.Stok(stokKodu);
            int lot = I(r, "LotNo");
            var h = new StokHareket
            {
                Id = t.NextStokHareketId(), Tarih = Tables.Tarih(Q(r, "Tarih")) ?? DateTime.Today, EvrakSeri = seri,
                EvrakSira = I(r, "EvrakNoSira", t.SonrakiEvrakSira(seri, "")), Tip = tip, StokKodu = stok?.Kodu ?? stokKodu,
                GirisDepo = giris ? depo : null, CikisDepo = giris ? null : depo, Miktar = miktar, Tutar = tutar,
                BirimFiyat = miktar == 0 ? 0 : Math.Round(tutar / miktar, 4), Kdv = Math.Round(tutar * (stok?.KdvOrani ?? 0) / 100, 2),
                CariKodu = Bos(Q(r, "CariKodu")), PersonelKodu = Bos(Q(r, "PlasiyerKodu")), PartiKodu = Bos(Q(r, "PartiKodu")), LotNo = lot == 0 ? null : lot,
                Faturali = evrakTip is 3 or 4, SiparisGuid = Bos(Q(r, "SiparisGuid").Trim('"', ' ')), SorumlulukMerkezi = Bos(Q(r, "SrmMerkezi")),
            };
            t.StokHareketleri.Add(h);
            if (h.SiparisGuid != null && t.Siparisler.FirstOrDefault(s => s.Guid == h.SiparisGuid) is { } sip)
            {
                double kalan = miktar;
                foreach (var l in sip.Satirlar.Where(l => Tables.Same(l.StokKodu, h.StokKodu) && l.Kalan > 0))
                {
                    double pay = Math.Min(kalan, l.Kalan);
                    l.TeslimMiktar += pay;
                    kalan -= pay;
                }
                if (sip.Satirlar.All(l => l.Kalan <= 0)) sip.Durum = "Tamamlanan";
            }
            return Api.Json(Guid.NewGuid().ToString());
        });

        // The e-dispatch record of a dispatch note (evrakTip 1 out, 13 in).
        Get("EIrsaliyeDetayEkle", (r, u) =>
        {
            var e = new EIrsaliye { Guid = Guid.NewGuid().ToString(), EvrakTip = I(r, "evrakTip"), EvrakSeri = Q(r, "evrakNoSeri"), EvrakSira = I(r, "evrakNoSira"), Tarih = DateTime.Today };
            t.EIrsaliyeler.Add(e);
            return Api.Json(e.Guid);
        });
        // The notes of a saved document go on its stock movement lines.
        Get("EvrakAciklamaEklemePro", (r, u) =>
        {
            string aciklama = string.Join(" / ", new[] { Q(r, "acik1"), Q(r, "acik2"), Q(r, "acik3") }.Where(a => a.Length > 0));
            var satirlar = t.StokHareketleri.Where(h => Tables.Same(h.EvrakSeri, Q(r, "evrakseri")) && h.EvrakSira == I(r, "evraksira")).ToList();
            if (aciklama.Length > 0) satirlar.ForEach(h => h.Aciklama = aciklama);
            return Api.Json(satirlar.Count.ToString());
        });

        // The last order number of a serial (evrakNo) and kind (siparisTipi v: from a customer, a: to a supplier).
        Get("sonEvrakNo", (r, u) => Api.Json(t.Siparisler.Where(s => s.Tip == SiparisTip(Q(r, "siparisTipi")) && Tables.Same(s.EvrakSeri, Q(r, "evrakNo")))
            .Select(s => s.EvrakSira).DefaultIfEmpty(0).Max()));
        // One order line; the first (empty SiparisGuid) opens the order, the answer is its GUID for the next lines.
        Get("UrunListEkle", (r, u) =>
        {
            string guid = Q(r, "SiparisGuid").Trim('"', ' ');
            var sip = t.Siparisler.FirstOrDefault(s => guid.Length > 0 && s.Guid == guid);
            if (sip == null)
            {
                string op = Q(r, "Odemeplani").TrimStart('G', 'g');
                sip = new Siparis
                {
                    Guid = Guid.NewGuid().ToString(), Tip = SiparisTip(Q(r, "SiparisTipi")), EvrakSeri = Q(r, "EvrakSeri"), EvrakSira = I(r, "EvrakSira"),
                    Tarih = Tables.Tarih(Q(r, "Tarih")) ?? DateTime.Today, CariKodu = Q(r, "MusteriKod"), DepoNo = I(r, "DepoNumarasi", 1),
                    PersonelKodu = Bos(Q(r, "PlasiyerKodu")), Aciklama = Bos(Q(r, "aciklama2")),
                    OdemePlaniNo = t.OdemePlanlari.FirstOrDefault(o => Tables.Same(o.Kodu, op) || o.No.ToString() == op)?.No ?? 0,
                };
                t.Siparisler.Add(sip);
            }
            var stok = t.Stok(Q(r, "StokKodu"));
            double katsayi = stok != null && I(r, "Birim", 1) - 1 is var b && b >= 0 && b < stok.Birimler.Count ? stok.Birimler[b].Katsayi : 1;
            double iskonto = Sayi(Q(r, "Iskonto"));
            sip.Satirlar.Add(new SiparisSatir
            {
                StokKodu = stok?.Kodu ?? Q(r, "StokKodu"), Miktar = Sayi(Q(r, "Miktar")) * katsayi,
                BirimFiyat = Math.Round(Sayi(Q(r, "BirimFiyat")) * (100 - iskonto) / 100 / katsayi, 4),
                KdvOrani = stok?.KdvOrani ?? (int)Math.Round(Sayi(Q(r, "VergiOrani"))),
            });
            return Api.Json(sip.Guid);
        });
    }

    /// <summary>The app's tax code of a VAT rate: 1 none, 2 the lowest (1%), 3 the reduced (8-10%), 4 the standard (18-20%).</summary>
    public static int VergiKodu(int oran) => oran <= 0 ? 1 : oran <= 1 ? 2 : oran <= 10 ? 3 : 4;

    /// <summary>An order kind from siparisTipi: "a" (alış) is to a supplier, anything else from a customer.</summary>
    public static string SiparisTip(string siparisTipi) => Tables.Same(siparisTipi, "a") ? "Verilen" : "Alinan";

    static string? Bos(string s) => s.Length == 0 ? null : s;

    /// <summary>A number as the app sends it: the last comma or point is the decimal separator, the others group thousands
    /// (1.250,50 and 37,5 from the phone's format, 1250.50 and 1.250.50 from a comma-to-point swap).</summary>
    public static double Sayi(string s)
    {
        s = s.Trim().Trim('"', ' ');
        int last = Math.Max(s.LastIndexOf(','), s.LastIndexOf('.'));
        string tam = last < 0 ? s : s[..last], kesir = last < 0 ? "" : s[(last + 1)..];
        string metin = tam.Replace(".", "").Replace(",", "") + (kesir.Length > 0 ? "." + kesir : "");
        return double.TryParse(metin, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0;
    }
}
