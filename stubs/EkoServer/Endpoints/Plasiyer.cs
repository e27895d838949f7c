// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using System.Globalization;
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>Sales rep (visits, premium and sales/collection reports), finance (payments, collections) and customer
/// (new customer, customer analysis with its details and statement) endpoints.</summary>
public static class Plasiyer
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Map(WebApplication app, Tables t)
    {
        void Get(string name, Func<HttpRequest, User, IResult> answer) =>
            app.MapGet(Api.Route(name), (HttpRequest r) => Api.WithUser(t, r, u => answer(r, u)));
        static string Q(HttpRequest r, string key) => r.Query[key].ToString().Trim();

        // ---- visits ----
        Get("CariAdresleriGetir", (r, u) => Api.Json((t.Cari(Q(r, "carikod"))?.Adresler ?? [])
            .Select(a => new { Adres = a.Metin, a.Enlem, a.Boylam }).ToList()));

        Get("ZiyaretEkleme", (r, u) =>
        {
            if (t.Cari(Q(r, "carikodu")) is not { } cari) return Results.BadRequest("Cari bulunamadı");
            if (!DateTime.TryParseExact(Q(r, "baslamaTarihi"), "yyyyMMddHHmmss", Inv, DateTimeStyles.None, out var bas) ||
                !DateTime.TryParseExact(Q(r, "bitisTarihi"), "yyyyMMddHHmmss", Inv, DateTimeStyles.None, out var bit))
                return Results.BadRequest("Tarih hatalı");
            var z = new Ziyaret
            {
                Id = t.Ziyaretler.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1, Kullanici = u.User_name, CariKodu = cari.Kodu,
                Baslama = bas, Bitis = bit, GorusmeKonusu = Q(r, "GorusmeKonusu"), IletisimSekli = Q(r, "IletisimSekli"),
                Yetkili = Q(r, "Yetkili"), Aciklama = Q(r, "EntryAciklama"),
            };
            t.Ziyaretler.Add(z);
            return Api.Json(z.Id.ToString(Inv));
        });

        // ---- sales rep reports (all movements; Satis adds, SatisIade takes away) ----
        Get("PLASIYERPlasiyerPrimRaporu", (r, u) => Api.Json(Satislar(t).GroupBy(h => h.PersonelKodu!).OrderBy(g => g.Key).Select(g =>
        {
            double ana = g.Sum(h => Isaret(h) * h.Tutar), alt = g.Sum(h => Isaret(h) * h.Tutar / Kur(t, 1, h.Tarih)), oran = Oran(t, g.Key);
            return new { PlasiyerKodu = g.Key, PlasiyerAdı = Ad(t, g.Key), SatışTutarıAna = R(ana), PrimTutarıAna = R(ana * oran),
                SatışTutarıAlternatif = R(alt), PrimTutarıAlternatif = R(alt * oran) };
        }).ToList()));

        Get("PLASIYERPlasiyerPrimRaporuStokDetayli", (r, u) => Api.Json(Satislar(t)
            .GroupBy(h => (h.Tarih.Date, P: h.PersonelKodu!, S: h.StokKodu)).OrderBy(g => g.Key.Date).ThenBy(g => g.Key.P).ThenBy(g => g.Key.S)
            .Select(g =>
            {
                double tutar = g.Sum(h => Isaret(h) * h.Tutar);
                return new { Tarih = g.Key.Date, PlasiyerKodu = g.Key.P, PlasiyerAdı = Ad(t, g.Key.P), StokKodu = g.Key.S,
                    StokAdı = t.Stok(g.Key.S)?.Adi, SatışTutarı = R(tutar), PrimTutarı = R(tutar * Oran(t, g.Key.P)),
                    StokMiktar = R(g.Sum(h => Isaret(h) * h.Miktar)) };
            }).ToList()));

        Get("PLASIYERPlasiyerSatisveTahsilatRaporu", (r, u) =>
        {
            var tahsilat = t.CariHareketleri.Where(h => h.PersonelKodu != null &&
                (h.Tip == HareketTip.Tahsilat || h.Tip == HareketTip.Cek || h.Tip == HareketTip.Senet)).ToList();
            var plasiyerler = Satislar(t).Select(h => h.PersonelKodu!).Concat(tahsilat.Select(h => h.PersonelKodu!)).Distinct().OrderBy(k => k);
            return Api.Json(plasiyerler.Select(p =>
            {
                var satir = Rakamlar(t, p, Satislar(t).Where(h => h.PersonelKodu == p));
                satir["TahsilatTutar"] = R(tahsilat.Where(h => h.PersonelKodu == p).Sum(h => h.Alacak * Kur(t, h.DovizCinsi, h.Tarih)));
                var cariler = t.Cariler.Where(c => Tables.Same(c.TemsilciKodu, p)).Select(c => c.Kodu).ToHashSet();
                satir["DevredenAlacak"] = R(t.CariHareketleri.Where(h => cariler.Contains(h.CariKodu)).Sum(h => (h.Borc - h.Alacak) * Kur(t, h.DovizCinsi, h.Tarih)));
                return satir;
            }).ToList());
        });

        Get("PLASIYERPlasiyerSatisveStokDetayliTahsilatRaporu", (r, u) => Api.Json(Satislar(t)
            .GroupBy(h => (P: h.PersonelKodu!, S: h.StokKodu)).OrderBy(g => g.Key.P).ThenBy(g => g.Key.S).Select(g =>
            {
                var satir = Rakamlar(t, g.Key.P, g);
                satir["StokKodu"] = g.Key.S;
                satir["StokAdı"] = t.Stok(g.Key.S)?.Adi;
                return satir;
            }).ToList()));

        Get("PLASIYERPlasiyerSatisveDetayliTahsilatRaporu", (r, u) => Api.Json(Satislar(t)
            .GroupBy(h => h.PersonelKodu!).OrderBy(g => g.Key).Select(g => Rakamlar(t, g.Key, g)).ToList()));

        // ---- finance: payments and collections go through CariHesapHareketleriKayit in Satis.cs ----

        // ---- new customer ----
        Get("CariBolgeler", (r, u) => Api.Json(t.Bolgeler.Select(b => new { BolgeKodu = b.Kodu, BolgeAdi = b.Adi }).ToList()));
        Get("CariGruplar", (r, u) => Api.Json(t.CariGruplari.Select(g => new { GrupKodu = g.Kodu, GrupAdi = g.Adi }).ToList()));
        Get("CariPersoneller", (r, u) => Api.Json(t.Personeller
            .Select(p => new { PersonelAdi = p.Adi, PersonelSoyadi = p.Soyadi, TemsilciKodu = p.Kodu }).ToList()));

        Get("CariHesapEkleme", (r, u) =>
        {
            string kod = Q(r, "cari_kod"), adres = Q(r, "adres"), posta = Q(r, "postaKodu");
            if (kod.Length == 0) return Results.BadRequest("Cari kodu boş");
            if (t.Cari(kod) != null) return Results.BadRequest("Bu kodla bir cari var");
            string? Bos(string s) => s.Length > 0 ? s : null;
            var il = t.Iller.FirstOrDefault(x => Tables.Same(x.Adi, Q(r, "il")));
            t.Cariler.Add(new Cari
            {
                Kodu = kod, Adi = Q(r, "cariAdi"), Telefon = Bos(Q(r, "telefon")), Email = Bos(Q(r, "ePosta")),
                BolgeKodu = Bos(Q(r, "bolge_kodu")), GrupKodu = Bos(Q(r, "grup_kodu")), TemsilciKodu = Bos(Q(r, "temsilci_kodu")),
                UlkeKodu = t.Ulkeler.FirstOrDefault(x => Tables.Same(x.Adi, Q(r, "ulke")))?.Kodu, IlKodu = il?.Kodu,
                IlceKodu = t.Ilceler.FirstOrDefault(x => Tables.Same(x.Adi, Q(r, "ilce")) && (il == null || Tables.Same(x.UstKodu, il.Kodu)))?.Kodu,
                VergiDairesiKodu = Bos(Q(r, "vergiDairesi")), VergiNo = Bos(Q(r, "vergiDairesiNo")),
                Adresler = adres.Length > 0 ? [new Adres { Metin = posta.Length > 0 ? adres + " " + posta : adres }] : [],
                KayitTarihi = DateTime.Today,
            });
            return Api.Json(kod);
        });

        // ---- customer analysis ----
        Get("CariAnaliz", (r, u) => t.Cari(Q(r, "CariKodu")) is { } c
            ? Api.Json(new { TL = Analiz(t, c.Kodu, 0), USD = Analiz(t, c.Kodu, 1), UPB = Analiz(t, c.Kodu, null) })
            : Results.BadRequest("Cari bulunamadı"));

        Get("CariYaslandirmayaKonuDetaylar", (r, u) => Api.Json(Detaylar(t, r).Select(d => d.Satir).ToList()));
        Get("CariYaslandirmayaKonuDetaylar_AyBazli", (r, u) => Api.Json(Detaylar(t, r).GroupBy(d => d.Tarih.ToString("yyyy/MM", Inv))
            .OrderBy(g => g.Key).Select(g => new { Donem = g.Key, Bakiye = Tables.Para(g.Sum(d => d.Tutar)) }).ToList()));

        IResult StokAnalizi(HttpRequest r, bool miktar)
        {
            string kod = Q(r, "CariKodu");
            var satirlar = t.StokHareketleri.Where(h => Tables.Same(h.CariKodu, kod) && (h.Tip == HareketTip.Satis || h.Tip == HareketTip.SatisIade))
                .GroupBy(h => h.StokKodu).Select(g => new
                {
                    StokKodu = g.Key, StokAdi = t.Stok(g.Key)?.Adi, NetSatisMiktari = R(g.Sum(h => Isaret(h) * h.Miktar)),
                    Birimi = t.Stok(g.Key)?.Birim1, NetSatisTutari = R(g.Sum(h => Isaret(h) * h.Tutar)), NetSatisIskontosu = 0.0, Orani = 0.0,
                });
            return Api.Json((miktar ? satirlar.OrderByDescending(s => s.NetSatisMiktari) : satirlar.OrderByDescending(s => s.NetSatisTutari)).ToList());
        }
        Get("StokAnaliziMiktarsal", (r, u) => StokAnalizi(r, true));
        Get("StokAnaliziFinansal", (r, u) => StokAnalizi(r, false));

        Get("CariEkstreEkran", (r, u) => Api.Json(Ekstre(t, r).Select(e => new
        {
            Tarih = e.H?.Tarih.ToString("dd.MM.yyyy", Inv) ?? e.Devir, EvrakCinsi = e.H?.Tip ?? "DEVİR", Vade = e.H?.Vade?.ToString("dd.MM.yyyy", Inv),
            PB = Pb(e.Cins), Tutar = R(e.H is { } h ? h.Borc - h.Alacak : e.Bakiye), Bakiye = R(e.Bakiye),
        }).ToList()));
        Get("CariEkstre", (r, u) => Api.Json(new
        {
            LogoYolu = "",
            CariEkstreListesi = Ekstre(t, r).Select(e => new
            {
                Tarih = e.H?.Tarih.ToString("dd.MM.yyyy", Inv) ?? e.Devir, EvrakCinsi = e.H?.Tip ?? "DEVİR", Vade = e.H?.Vade?.ToString("dd.MM.yyyy", Inv),
                GIBFaturaNo = e.H is { } h ? h.EvrakSeri + "-" + h.EvrakSira : "", OrjinalDoviz = Pb(e.Cins),
                OrjinalDovizBorc = Tables.Para(e.H?.Borc ?? Math.Max(e.Bakiye, 0)), OrjinalDovizAlacak = Tables.Para(e.H?.Alacak ?? Math.Max(-e.Bakiye, 0)),
                Bakiye = Tables.Para(e.Bakiye),
            }).ToList(),
        }));
    }

    static double R(double v) => Math.Round(v, 2);
    static double Isaret(StokHareket h) => h.Tip == HareketTip.SatisIade ? -1 : 1;
    static string Pb(byte cins) => cins switch { 1 => "USD", 2 => "EUR", _ => "TL" };
    static string Ad(Tables t, string kodu) => t.Personel(kodu) is { } p ? p.Adi + " " + p.Soyadi : kodu;
    static double Oran(Tables t, string kodu) => (t.PrimOranlari.FirstOrDefault(o => Tables.Same(o.PersonelKodu, kodu))?.Oran ?? 0) / 100;

    /// <summary>TL for one unit of the currency on the day: the latest rate from that day back (the earliest one before all); TL is 1.</summary>
    static double Kur(Tables t, byte cins, DateTime gun)
    {
        if (cins == 0) return 1;
        var kurlar = t.DovizKurlari.Where(k => k.DovizCinsi == cins).OrderBy(k => k.Tarih).ToList();
        return kurlar.LastOrDefault(k => k.Tarih.Date <= gun.Date)?.Kur ?? kurlar.FirstOrDefault()?.Kur ?? 1;
    }

    /// <summary>Sales and sales returns that name a sales rep.</summary>
    static IEnumerable<StokHareket> Satislar(Tables t) =>
        t.StokHareketleri.Where(h => !string.IsNullOrEmpty(h.PersonelKodu) && (h.Tip == HareketTip.Satis || h.Tip == HareketTip.SatisIade));

    /// <summary>A rep's sales, returns and net (quantity, amount, amount with VAT) over the given lines.</summary>
    static Dictionary<string, object?> Rakamlar(Tables t, string plasiyer, IEnumerable<StokHareket> satirlar)
    {
        var s = satirlar.Where(h => h.Tip == HareketTip.Satis).ToList();
        var i = satirlar.Where(h => h.Tip == HareketTip.SatisIade).ToList();
        return new()
        {
            ["PlasiyerKodu"] = plasiyer, ["PlasiyerAdı"] = Ad(t, plasiyer),
            ["SatışMiktarı"] = R(s.Sum(h => h.Miktar)), ["SatışTutarı"] = R(s.Sum(h => h.Tutar)), ["SatışTutarıVergili"] = R(s.Sum(h => h.Tutar + h.Kdv)),
            ["SatışIadeMiktarı"] = R(i.Sum(h => h.Miktar)), ["SatışIadeTutarı"] = R(i.Sum(h => h.Tutar)), ["SatışIadeTutarıVergili"] = R(i.Sum(h => h.Tutar + h.Kdv)),
            ["SatışNetMiktarı"] = R(s.Sum(h => h.Miktar) - i.Sum(h => h.Miktar)), ["SatışNetTutarı"] = R(s.Sum(h => h.Tutar) - i.Sum(h => h.Tutar)),
            ["SatışNetTutarıVergili"] = R(s.Sum(h => h.Tutar + h.Kdv) - i.Sum(h => h.Tutar + h.Kdv)),
        };
    }

    /// <summary>The customer's movements in one currency (null: all, turned into TL) with the factor that turns their amounts into that currency.</summary>
    static IEnumerable<(CariHareket H, double K)> Hareketler(Tables t, string cariKodu, byte? cins) =>
        t.CariHareketleri.Where(h => Tables.Same(h.CariKodu, cariKodu) && (cins == null || h.DovizCinsi == cins))
            .OrderBy(h => h.Tarih).ThenBy(h => h.Id).Select(h => (h, cins == null ? Kur(t, h.DovizCinsi, h.Tarih) : 1.0));

    static object Analiz(Tables t, string kod, byte? cins)
    {
        var m = Hareketler(t, kod, cins).ToList();
        double Tip(string tip, bool borc) => R(m.Where(x => x.H.Tip == tip).Sum(x => (borc ? x.H.Borc : x.H.Alacak) * x.K));
        double borcToplam = m.Sum(x => x.H.Borc * x.K);
        string vade = borcToplam > 0
            ? DateTime.Today.AddDays(m.Sum(x => x.H.Borc * x.K * ((x.H.Vade ?? x.H.Tarih).Date - DateTime.Today).TotalDays) / borcToplam).ToString("dd.MM.yyyy", Inv)
            : "";
        bool tlMi = cins is null or 0;
        double Irsaliye(string tip) => tlMi ? R(t.StokHareketleri.Where(h => Tables.Same(h.CariKodu, kod) && h.Tip == tip && !h.Faturali).Sum(h => h.Tutar + h.Kdv)) : 0;
        double Siparis(string tip) => R(t.Siparisler.Where(s => Tables.Same(s.CariKodu, kod) && s.Tip == tip && s.Durum != "Tamamlanan" && (cins == null || s.DovizCinsi == cins))
            .Sum(s => s.Satirlar.Sum(x => x.Kalan * x.BirimFiyat) * (cins == null ? Kur(t, s.DovizCinsi, s.Tarih) : 1)));
        return new
        {
            Bakiye = R(m.Sum(x => (x.H.Borc - x.H.Alacak) * x.K)),
            GecikenBakiye = R(m.Where(x => (x.H.Vade ?? x.H.Tarih).Date < DateTime.Today).Sum(x => (x.H.Borc - x.H.Alacak) * x.K)),
            AgirlikliOrtalamaVade = vade,
            Irsaliye_Musteri = Irsaliye(HareketTip.Satis), Irsaliye_Satici = Irsaliye(HareketTip.Alis),
            Siparis_Satici = Siparis("Verilen"), Siparis_Musteri = Siparis("Alinan"),
            Konsinye_Musteri = 0.0, Konsinye_Satici = 0.0,
            Cek_Musteri = Tip(HareketTip.Cek, false), Cek_Satici = Tip(HareketTip.Cek, true),
            Senet_Musteri = Tip(HareketTip.Senet, false), Senet_Satici = Tip(HareketTip.Senet, true),
            Diger_Musteri = Tip(HareketTip.Tahsilat, false), Diger_Satici = Tip(HareketTip.Odeme, true),
        };
    }

    /// <summary>The rows behind one figure of the analysis (_Yaslandirma) for the customer or supplier side, in one currency:
    /// open invoices (what is left of them once the payments are set against the oldest first), unbilled dispatches, open order lines,
    /// cheques, notes or cash movements. Each with its date and amount, for the month view.</summary>
    static List<(DateTime Tarih, double Tutar, object Satir)> Detaylar(Tables t, HttpRequest r)
    {
        string kod = r.Query["CariKodu"].ToString().Trim(), tur = r.Query["_Yaslandirma"].ToString();
        bool musteri = r.Query["_MusteriSatici"].ToString() != "Satici";
        byte? cins = r.Query["_ParaBirimi"].ToString() switch { "USD" => 1, "EUR" => 2, "UPB" => null, _ => 0 };
        var m = Hareketler(t, kod, cins).ToList();
        var sonuc = new List<(DateTime, double, object)>();
        string Gun(DateTime d) => d.ToString("dd.MM.yyyy", Inv);
        string Belge(string seri, int sira) => seri + "-" + sira;
        switch (tur)
        {
            case "Bakiye" or "GecikenBakiye" or "AOVade":
            {
                // the side that raises the balance (debits for customers, credits for suppliers) against the other side, oldest first
                double karsi = m.Sum(x => (musteri ? x.H.Alacak : x.H.Borc) * x.K);
                foreach (var (h, k) in m.Where(x => (musteri ? x.H.Borc : x.H.Alacak) > 0))
                {
                    double tutar = (musteri ? h.Borc : h.Alacak) * k, kalan = Math.Max(0, tutar - karsi);
                    karsi = Math.Max(0, karsi - tutar);
                    if (kalan <= 0 || (tur == "GecikenBakiye" && (h.Vade ?? h.Tarih).Date >= DateTime.Today)) continue;
                    var satirlar = t.StokHareketleri.Where(s => Tables.Same(s.CariKodu, kod) && s.EvrakSeri == h.EvrakSeri && s.EvrakSira == h.EvrakSira && s.Tarih.Date == h.Tarih.Date)
                        .Select(s => new { StokKodu = s.StokKodu, StokAdi = t.Stok(s.StokKodu)?.Adi, PartiKodu = s.PartiKodu, Miktar = Tables.Sayi(s.Miktar),
                            Birim = t.Stok(s.StokKodu)?.Birim1, Tutar = Tables.Para(s.Tutar) }).ToList();
                    sonuc.Add((h.Tarih, kalan, new { cha_Guid = h.Id.ToString(Inv), BelgeNo = Belge(h.EvrakSeri, h.EvrakSira), SeriSira = h.EvrakSeri,
                        Vade = Gun(h.Vade ?? h.Tarih), Meblag = Tables.Para(tutar), Kalan = Tables.Para(kalan), PB = Pb(h.DovizCinsi), Risk = h.Tip,
                        Tarih = Gun(h.Tarih), RaporFaturaDetayListesi = satirlar }));
                }
                break;
            }
            case "Irsaliye":
                if (cins is 1 or 2) break;
                foreach (var s in t.StokHareketleri.Where(s => Tables.Same(s.CariKodu, kod) && !s.Faturali && s.Tip == (musteri ? HareketTip.Satis : HareketTip.Alis)))
                    sonuc.Add((s.Tarih, s.Tutar + s.Kdv, new { BelgeNo = Belge(s.EvrakSeri, s.EvrakSira), Tarih = Gun(s.Tarih), StokAdi = t.Stok(s.StokKodu)?.Adi,
                        BirimFiyat = Tables.Para(s.BirimFiyat), Miktar = Tables.Sayi(s.Miktar), Birim = t.Stok(s.StokKodu)?.Birim1, Tutar = Tables.Para(s.Tutar + s.Kdv) }));
                break;
            case "Siparis":
                foreach (var s in t.Siparisler.Where(s => Tables.Same(s.CariKodu, kod) && s.Tip == (musteri ? "Alinan" : "Verilen") && s.Durum != "Tamamlanan" && (cins == null || s.DovizCinsi == cins)))
                    foreach (var x in s.Satirlar.Where(x => x.Kalan > 0))
                    {
                        double tutar = x.Kalan * x.BirimFiyat * (cins == null ? Kur(t, s.DovizCinsi, s.Tarih) : 1);
                        sonuc.Add((s.Tarih, tutar, new { BelgeNo = Belge(s.EvrakSeri, s.EvrakSira), Tarih = Gun(s.Tarih), StokAdi = t.Stok(x.StokKodu)?.Adi,
                            BirimFiyat = Tables.Para(x.BirimFiyat), SiparisMiktar = Tables.Sayi(x.Miktar), TeslimMiktar = Tables.Sayi(x.TeslimMiktar),
                            KalanMiktar = Tables.Sayi(x.Kalan), Birim = t.Stok(x.StokKodu)?.Birim1, Tutar = Tables.Para(tutar), PB = Pb(s.DovizCinsi) }));
                    }
                break;
            case "Cek" or "Senet" or "Diger":
            {
                string tip = tur == "Diger" ? (musteri ? HareketTip.Tahsilat : HareketTip.Odeme) : tur == "Cek" ? HareketTip.Cek : HareketTip.Senet;
                foreach (var (h, k) in m.Where(x => x.H.Tip == tip && (musteri ? x.H.Alacak : x.H.Borc) > 0))
                {
                    double tutar = (musteri ? h.Alacak : h.Borc) * k;
                    sonuc.Add((h.Tarih, tutar, new { cha_Guid = h.Id.ToString(Inv), BelgeNo = Belge(h.EvrakSeri, h.EvrakSira), Tarih = Gun(h.Tarih),
                        Vade = Gun(h.Vade ?? h.Tarih), Meblag = Tables.Para(tutar), PB = Pb(h.DovizCinsi), sck_no = Belge(h.EvrakSeri, h.EvrakSira),
                        sck_refno = h.Id.ToString(Inv), sck_tutar = Tables.Para(tutar), sck_vade = Gun(h.Vade ?? h.Tarih), sck_tip = h.Tip, sck_odenen = Tables.Para(0) }));
                }
                break;
            }
        }
        return sonuc;
    }

    /// <summary>The statement of the customer in one currency (PB 0 TL, 1 USD) between tarih1 and tarih2: a carried-over row
    /// (H null) with the balance before tarih1, then each movement with the running balance.</summary>
    static List<(CariHareket? H, string Devir, byte Cins, double Bakiye)> Ekstre(Tables t, HttpRequest r)
    {
        string kod = r.Query["CariKodu"].ToString().Trim();
        byte cins = byte.TryParse(r.Query["PB"].ToString(), out var pb) ? pb : (byte)0;
        var (from, to) = Tables.Aralik(r.Query["tarih1"].ToString(), r.Query["tarih2"].ToString());
        var m = Hareketler(t, kod, cins).Select(x => x.H).ToList();
        double bakiye = m.Where(h => h.Tarih.Date < from.Date).Sum(h => h.Borc - h.Alacak);
        var sonuc = new List<(CariHareket?, string, byte, double)>();
        if (bakiye != 0) sonuc.Add((null, from.ToString("dd.MM.yyyy", Inv), cins, bakiye));
        foreach (var h in m.Where(h => h.Tarih.Date >= from.Date && h.Tarih.Date <= to.Date))
            sonuc.Add((h, "", cins, bakiye += h.Borc - h.Alacak));
        return sonuc;
    }
}
