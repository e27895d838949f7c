// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>The boss reports (Patron menus): sales reps' sales, returns, collections and premiums; best and least sold stocks;
/// stock cost, price below cost, stocks below their minimum, FIFO slow-moving lots. All computed from the movements.</summary>
public static class Patron
{
    public static void Map(WebApplication app, Tables t)
    {
        void Get(string name, Func<HttpRequest, IResult> answer) =>
            app.MapGet(Api.Route(name), (HttpRequest r) => Api.WithUser(t, r, u => answer(r)));
        static string Q(HttpRequest r, string key) => r.Query[key].ToString().Trim();

        // ---- sales reps (PlasiyerKodu empty: every rep with sales, returns or customers) ----
        Get("PATRONPlasiyerPrimRaporu", r => Api.Json(Plasiyerler(t, Q(r, "PlasiyerKodu")).Select(p =>
        {
            var net = RepHareketleri(t, p.Kodu).ToList();
            double ana = net.Sum(h => Isaret(h) * h.Tutar), alternatif = net.Sum(h => Isaret(h) * h.Tutar / Kur(t, h.Tarih));
            return new
            {
                PlasiyerKodu = p.Kodu, PlasiyerAdı = Ad(p), SatışTutarıAna = Math.Round(ana, 2), PrimTutarıAna = Math.Round(ana * Oran(t, p.Kodu) / 100, 2),
                SatışTutarıAlternatif = Math.Round(alternatif, 2), PrimTutarıAlternatif = Math.Round(alternatif * Oran(t, p.Kodu) / 100, 2),
            };
        }).ToList()));
        Get("PATRONPlasiyerPrimRaporuStokDetayli", r => Api.Json(Plasiyerler(t, Q(r, "PlasiyerKodu"))
            .SelectMany(p => RepHareketleri(t, p.Kodu).GroupBy(h => (h.Tarih.Date, h.StokKodu)).Select(g =>
            {
                double tutar = g.Sum(h => Isaret(h) * h.Tutar);
                return new
                {
                    Tarih = g.Key.Date, PlasiyerKodu = p.Kodu, PlasiyerAdı = Ad(p), StokKodu = g.Key.StokKodu, StokAdı = t.Stok(g.Key.StokKodu)?.Adi ?? "",
                    SatışTutarı = Math.Round(tutar, 2), PrimTutarı = Math.Round(tutar * Oran(t, p.Kodu) / 100, 2), StokMiktar = g.Sum(h => Isaret(h) * h.Miktar),
                };
            })).OrderBy(x => x.Tarih).ThenBy(x => x.PlasiyerKodu).ThenBy(x => x.StokKodu).ToList()));
        Get("PATRONPlasiyerSatisveTahsilatRaporu", r => Api.Json(Plasiyerler(t, Q(r, "PlasiyerKodu")).Select(p =>
        {
            var s = Satis(RepHareketleri(t, p.Kodu));
            return new
            {
                PlasiyerKodu = p.Kodu, PlasiyerAdı = Ad(p), s.SatışMiktarı, s.SatışTutarı, s.SatışTutarıVergili, s.SatışIadeMiktarı, s.SatışIadeTutarı,
                s.SatışIadeTutarıVergili, s.SatışNetMiktarı, s.SatışNetTutarı, s.SatışNetTutarıVergili,
                TahsilatTutar = Math.Round(t.CariHareketleri.Where(h => Tables.Same(h.PersonelKodu, p.Kodu) && h.DovizCinsi == 0
                    && h.Tip is HareketTip.Tahsilat or HareketTip.Cek or HareketTip.Senet).Sum(h => h.Alacak - h.Borc), 2),
                DevredenAlacak = Math.Round(t.Cariler.Where(c => Tables.Same(c.TemsilciKodu, p.Kodu)).Sum(c => t.CariBakiye(c.Kodu)), 2),
            };
        }).ToList()));
        Get("PATRONPlasiyerSatisveStokDetayliTahsilatRaporu", r => Api.Json(Plasiyerler(t, Q(r, "PlasiyerKodu"))
            .SelectMany(p => RepHareketleri(t, p.Kodu).GroupBy(h => h.StokKodu).OrderBy(g => g.Key).Select(g =>
            {
                var s = Satis(g);
                return new
                {
                    PlasiyerKodu = p.Kodu, PlasiyerAdı = Ad(p), StokKodu = g.Key, StokAdı = t.Stok(g.Key)?.Adi ?? "", s.SatışMiktarı, s.SatışTutarı,
                    s.SatışTutarıVergili, s.SatışIadeMiktarı, s.SatışIadeTutarı, s.SatışIadeTutarıVergili, s.SatışNetMiktarı, s.SatışNetTutarı, s.SatışNetTutarıVergili,
                };
            })).ToList()));
        Get("PATRONPlasiyerSatisveDetayliTahsilatRaporu", r => Api.Json(Plasiyerler(t, Q(r, "PlasiyerKodu")).Select(p =>
        {
            var s = Satis(RepHareketleri(t, p.Kodu));
            return new
            {
                PlasiyerKodu = p.Kodu, PlasiyerAdı = Ad(p), s.SatışMiktarı, s.SatışTutarı, s.SatışTutarıVergili, s.SatışIadeMiktarı, s.SatışIadeTutarı,
                s.SatışIadeTutarıVergili, s.SatışNetMiktarı, s.SatışNetTutarı, s.SatışNetTutarıVergili,
            };
        }).ToList()));

        // ---- best and least sold stocks in a date range (net of returns) ----
        Get("PATRONSatisMiktarinaGoreEnCokSatilanUrunler", r => Tersse(r) ?? Api.Json(StokSatislari(t, r, "", "")
            .Where(x => x.Miktar != 0).OrderByDescending(x => x.Miktar).Select(x => new
            {
                StokKodu = x.Stok.Kodu, StokAdı = x.Stok.Adi, SatışFiyatı = x.Stok.SatisFiyati(1), ToplamSatışMiktarı = x.Miktar, ToplamSatışDeğeri = x.Deger,
            }).ToList()));
        void IlkYuz(string name, bool miktar, bool cok) => Get(name, r =>
        {
            var rows = StokSatislari(t, r, Q(r, "AnaGrupKodu"), Q(r, "AltGrupKodu"));
            Func<(Stok Stok, double Miktar, double Deger), double> key = x => miktar ? x.Miktar : x.Deger;
            return Tersse(r) ?? Api.Json((cok ? rows.OrderByDescending(key) : rows.OrderBy(key)).ThenBy(x => x.Stok.Kodu).Take(100).Select(x => new
            {
                StokKodu = x.Stok.Kodu, StokAdı = x.Stok.Adi, AnaGrupKodu = x.Stok.AnaGrupKodu ?? "", AnaGrupAdı = t.AnaGruplar.FirstOrDefault(g => g.Kodu == x.Stok.AnaGrupKodu)?.Adi ?? "",
                AltGrupKodu = x.Stok.AltGrupKodu ?? "", AltGrupAdı = t.AltGruplar.FirstOrDefault(g => g.Kodu == x.Stok.AltGrupKodu)?.Adi ?? "",
                SatışFiyatı = x.Stok.SatisFiyati(1), ToplamSatışMiktarı = x.Miktar, ToplamSatışDeğeri = x.Deger,
            }).ToList());
        });
        IlkYuz("PATRONSatisMiktarinaGoreEnCokIlkYuz", true, true);
        IlkYuz("PATRONSatisMiktarinaGoreEnAzIlkYuz", true, false);
        IlkYuz("PATRONSatisDegerineGoreEnCokIlkYuz", false, true);
        IlkYuz("PATRONSatisDegerineGoreEnAzIlkYuz", false, false);

        // ---- stock reports ----
        Get("PATRONStokMaliyet", r => Api.Json(t.Stoklar.Select(s => new { StokKodu = s.Kodu, StokAdı = s.Adi, SatışFiyatı = s.SatisFiyati(1), s.Maliyet }).ToList()));
        // Stocks whose lowest list price is below their cost; SonAlışFiyatı is the unit price of the last purchase.
        Get("PATRONSatisFiyatiMaliyetindenDusukStoklar", r => Api.Json(t.Stoklar.Where(s => s.SatisFiyatlari.Count > 0 && s.SatisFiyatlari.Min() < s.Maliyet)
            .Select(s => new
            {
                StokKodu = s.Kodu, StokAdı = s.Adi, SatışFiyatı = s.SatisFiyatlari.Min(), s.Maliyet,
                SonAlışFiyatı = t.StokHareketleri.Where(h => h.Tip == HareketTip.Alis && Tables.Same(h.StokKodu, s.Kodu)).OrderBy(h => h.Tarih).ThenBy(h => h.Id)
                    .LastOrDefault()?.BirimFiyat ?? s.AlisFiyati,
            }).ToList()));
        // Per warehouse a stock has moved in: the quantity on tarih1, where it is below the stock's minimum level.
        Get("PATRONEksiSeviyeyeDusenStoklar", r =>
        {
            var gun = Tables.Tarih(Q(r, "tarih1")) ?? DateTime.Today;
            return Api.Json(t.Stoklar.SelectMany(s => t.Depolar
                .Where(d => t.StokHareketleri.Any(h => Tables.Same(h.StokKodu, s.Kodu) && h.Tarih.Date <= gun && (h.GirisDepo == d.No || h.CikisDepo == d.No)))
                .Select(d => new { StokKodu = s.Kodu, StokAdı = s.Adi, DepoKodu = d.No, DepoAdı = d.Adi, EldekiMiktar = t.StokMiktar(s.Kodu, d.No, gun), s.MinSeviye }))
                .Where(x => x.EldekiMiktar < x.MinSeviye)
                .Select(x => new { x.StokKodu, x.StokAdı, x.DepoKodu, x.DepoAdı, x.EldekiMiktar }).ToList());
        });
        Get("PATRONFifoDuraganMallar", r => Tersse(r) ?? Api.Json(FifoPartileri(t, Q(r, "tarih2"), Q(r, "StokKodu"))
            .Where(p => p.Kalan > 0 && Tables.InAralik(p.Giris.Tarih, Q(r, "tarih1"), Q(r, "tarih2")))
            .OrderBy(p => p.Giris.Tarih).ThenBy(p => p.Giris.StokKodu)
            .Select(p => new
            {
                StokKodu = p.Giris.StokKodu, StokAdı = t.Stok(p.Giris.StokKodu)?.Adi ?? "", GirişTarihi = p.Giris.Tarih, GirenMiktar = p.Giris.Miktar,
                SonÇıkışTarihi = p.SonCikis, SonÇıkışMiktarı = p.SonCikisMiktari, KalanMiktar = p.Kalan,
            }).ToList()));
    }

    /// <summary>A start date after the end date: 400, which the pages report as a failed fetch.</summary>
    static IResult? Tersse(HttpRequest r) =>
        Tables.Tarih(r.Query["tarih1"]) is { } a && Tables.Tarih(r.Query["tarih2"]) is { } b && a > b ? Results.BadRequest("tarih1 > tarih2") : null;

    static string Ad(Personel p) => $"{p.Adi} {p.Soyadi}".Trim();

    static IEnumerable<Personel> Plasiyerler(Tables t, string kodu) => t.Personeller.Where(p => (kodu.Length == 0 || Tables.Same(p.Kodu, kodu))
        && (RepHareketleri(t, p.Kodu).Any() || t.Cariler.Any(c => Tables.Same(c.TemsilciKodu, p.Kodu))));

    /// <summary>A rep's sales and sales returns.</summary>
    static IEnumerable<StokHareket> RepHareketleri(Tables t, string personel) =>
        t.StokHareketleri.Where(h => Tables.Same(h.PersonelKodu, personel) && h.Tip is HareketTip.Satis or HareketTip.SatisIade);

    static int Isaret(StokHareket h) => h.Tip == HareketTip.SatisIade ? -1 : 1;

    static double Oran(Tables t, string personel) => t.PrimOranlari.FirstOrDefault(o => Tables.Same(o.PersonelKodu, personel))?.Oran ?? 0;

    /// <summary>TL per USD on a day: the latest rate from on or before it (the first one if none).</summary>
    static double Kur(Tables t, DateTime gun)
    {
        var kurlar = t.DovizKurlari.Where(k => k.DovizCinsi == 1).OrderBy(k => k.Tarih).ToList();
        return (kurlar.LastOrDefault(k => k.Tarih.Date <= gun.Date) ?? kurlar.FirstOrDefault())?.Kur ?? 1;
    }

    record Toplam(double SatışMiktarı, double SatışTutarı, double SatışTutarıVergili, double SatışIadeMiktarı, double SatışIadeTutarı,
        double SatışIadeTutarıVergili, double SatışNetMiktarı, double SatışNetTutarı, double SatışNetTutarıVergili);

    static Toplam Satis(IEnumerable<StokHareket> hareketler)
    {
        var s = hareketler.Where(h => h.Tip == HareketTip.Satis).ToList();
        var i = hareketler.Where(h => h.Tip == HareketTip.SatisIade).ToList();
        double sm = s.Sum(h => h.Miktar), st = s.Sum(h => h.Tutar), sv = s.Sum(h => h.Tutar + h.Kdv);
        double im = i.Sum(h => h.Miktar), it = i.Sum(h => h.Tutar), iv = i.Sum(h => h.Tutar + h.Kdv);
        return new Toplam(sm, Math.Round(st, 2), Math.Round(sv, 2), im, Math.Round(it, 2), Math.Round(iv, 2), sm - im, Math.Round(st - it, 2), Math.Round(sv - iv, 2));
    }

    /// <summary>Every stock of the groups (empty: any) with its net quantity and value sold in tarih1..tarih2.</summary>
    static List<(Stok Stok, double Miktar, double Deger)> StokSatislari(Tables t, HttpRequest r, string anaGrup, string altGrup) =>
        t.Stoklar.Where(s => (anaGrup.Length == 0 || Tables.Same(s.AnaGrupKodu, anaGrup)) && (altGrup.Length == 0 || Tables.Same(s.AltGrupKodu, altGrup)))
            .Select(s =>
            {
                var h = t.StokHareketleri.Where(h => Tables.Same(h.StokKodu, s.Kodu) && h.Tip is HareketTip.Satis or HareketTip.SatisIade
                    && Tables.InAralik(h.Tarih, r.Query["tarih1"], r.Query["tarih2"])).ToList();
                return (s, h.Sum(x => Isaret(x) * x.Miktar), Math.Round(h.Sum(x => Isaret(x) * x.Tutar), 2));
            }).ToList();

    sealed class FifoParti
    {
        public required StokHareket Giris;
        public double Kalan;
        public DateTime? SonCikis;
        public double? SonCikisMiktari;
    }

    /// <summary>Each stock's entries up to tarih2 (transfers aside), consumed first in, first out by its exits.</summary>
    static List<FifoParti> FifoPartileri(Tables t, string tarih2, string stokKodu)
    {
        var son = Tables.Tarih(tarih2) ?? DateTime.MaxValue.Date;
        var partiler = new List<FifoParti>();
        foreach (var g in t.StokHareketleri.Where(h => h.Tip != HareketTip.Transfer && h.Tarih.Date <= son && (stokKodu.Length == 0 || Tables.Same(h.StokKodu, stokKodu)))
                     .OrderBy(h => h.Tarih).ThenBy(h => h.Id).GroupBy(h => h.StokKodu))
        {
            var acik = new List<FifoParti>();
            foreach (var h in g)
            {
                if (h.GirisDepo != null)
                {
                    acik.Add(new FifoParti { Giris = h, Kalan = h.Miktar });
                    continue;
                }
                double kalan = h.Miktar;
                foreach (var p in acik.Where(p => p.Kalan > 0))
                {
                    if (kalan <= 0) break;
                    double al = Math.Min(kalan, p.Kalan);
                    p.Kalan -= al;
                    kalan -= al;
                    p.SonCikis = h.Tarih;
                    p.SonCikisMiktari = al;
                }
            }
            partiler.AddRange(acik);
        }
        return partiler;
    }
}
