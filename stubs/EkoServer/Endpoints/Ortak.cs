// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>The shared pickers and lookups: customers, stocks, warehouses, staff, groups, payment plans, cash boxes, banks,
/// cities/districts/countries/tax offices, lots, size breakdown, stock details and FiyatGor's stock look-ups.</summary>
public static class Ortak
{
    public static void Map(WebApplication app, Tables t)
    {
        void Get(string name, Func<HttpRequest, User, object?> answer, params string[] controllers)
        {
            foreach (var c in controllers.Length == 0 ? ["EkoYeni"] : controllers)
                app.MapGet(Api.Route(name, c), (HttpRequest r) => Api.WithUser(t, r, u => Api.Json(answer(r, u))));
        }
        static string Q(HttpRequest r, string key) => r.Query[key].ToString().Trim();

        // ---- customers ----
        Get("CariListeleBolge_2", (r, u) => t.Cariler.Where(c => Tables.Has(c.Kodu, Q(r, "deger")) || Tables.Has(c.Adi, Q(r, "deger")))
            .Select(c => CariVeri(t, c)).ToList());
        Get("CariListele", (r, u) => t.Cariler.Select(c => new
        {
            CARIKODU = c.Kodu, CARIADI = c.Adi, CARITELEFON = c.Telefon ?? "", BAKIYE = Tables.Para(t.CariBakiye(c.Kodu)),
            CARIIL = t.Iller.FirstOrDefault(i => i.Kodu == c.IlKodu)?.Adi ?? "", CARISATISFIYATKODU = c.SatisFiyatListesi,
        }).ToList());
        Get("CariGrupListesi", (r, u) => t.CariGruplari.Select(g => new { GrupAdi = g.Adi, GrupKodu = g.Kodu }).ToList());

        // ---- stocks ----
        Get("StokGetirPritevioFull", (r, u) => StokAra(t, Q(r, "code")).Select(s => new
        {
            StokAdi = s.Adi, StokKodu = s.Kodu, Birim = s.Birim1, Vergi = s.KdvOrani, KalanStok = Tables.Sayi(t.StokMiktar(s.Kodu)),
            BirimFiyati = Tables.Para(s.SatisFiyati(1)), BarkodNo = s.Barkodlar.FirstOrDefault()?.Kodu ?? "",
        }).ToList());
        Get("SevkStokListesi", (r, u) => t.Stoklar.Where(s => Tables.Has(s.Kodu, Q(r, "deger")) || Tables.Has(s.Adi, Q(r, "deger")))
            .Select(s => new { STOKISIM = s.Adi, STOKKODU = s.Kodu, BIRIMFIYAT = s.SatisFiyati(1), ID = (t.Stoklar.IndexOf(s) + 1).ToString() }).ToList());
        Get("PartiMiktarGetirStokKodunaGore", (r, u) => t.Partiler.Where(p => Tables.Same(p.StokKodu, Q(r, "StokKodu"))).Select(p => new
        {
            PartiKodu = p.PartiKodu, LotNo = p.LotNo.ToString(), Miktar = Tables.Sayi(t.StokMiktar(p.StokKodu, null, null, p.PartiKodu, p.LotNo)),
            Birim = t.Stok(p.StokKodu)?.Birim1 ?? "",
        }).ToList());
        // Stock per size of a stock in a warehouse (Depo 0 or missing: all warehouses).
        Get("BedenKirilimGetir", (r, u) =>
        {
            var s = t.Stok(Q(r, "StokKodu"));
            int? depo = int.TryParse(Q(r, "Depo"), out int d) && d > 0 ? d : null;
            return s == null ? new List<object>() : s.Bedenler.Select(b => (object)new { Bedeni = b, DepoMiktari = t.StokMiktar(s.Kodu, depo, beden: b) }).ToList();
        });
        // Movements of a stock (optionally of one customer) in a date range; tip 0 = entering a warehouse, 1 = leaving one.
        Get("StokAyrintisi", (r, u) =>
        {
            string tip = Q(r, "tip"), cari = Q(r, "carikod");
            return t.StokHareketleri
                .Where(h => Tables.Same(h.StokKodu, Q(r, "stokkodu")) && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2"))
                    && (cari.Length == 0 || Tables.Same(h.CariKodu, cari)) && (tip == "1" ? h.CikisDepo != null : h.GirisDepo != null))
                .OrderBy(h => h.Tarih).ThenBy(h => h.Id)
                .Select(h => new
                {
                    StokKodu = h.StokKodu, StokAdi = t.Stok(h.StokKodu)?.Adi ?? "", CariKodu = h.CariKodu ?? "", CariAdi = t.Cari(h.CariKodu)?.Adi ?? "",
                    Miktar = (int)Math.Round(h.Miktar), Tutar = Tables.Para(h.Tutar), BirimFiyati = Tables.Para(h.BirimFiyat), Tip = tip == "1" ? 1 : 0,
                    EvrakTip = h.EvrakTipKodu.ToString(), EvrakSeri = h.EvrakSeri, EvrakSira = (int?)h.EvrakSira, EvrakSıra = h.EvrakSira.ToString(),
                    EvrakNumarasi = $"{h.EvrakSeri}-{h.EvrakSira}", Tarih = h.Tarih.ToString("dd.MM.yyyy"),
                }).ToList();
        });
        Get("AnaGrupListesi", (r, u) => t.AnaGruplar.Select(g => new { AnaGrupAdi = g.Adi, AnaGrupKodu = g.Kodu }).ToList());
        Get("AltGrupListesi", (r, u) => t.AltGruplar.Where(g => Q(r, "AnaGrupKodu").Length == 0 || Tables.Same(g.UstKodu, Q(r, "AnaGrupKodu")))
            .Select(g => new { AltGrupAdi = g.Adi, AltGrupKodu = g.Kodu, AnaGrupKodu = g.UstKodu ?? "" }).ToList());

        // FiyatGor: a stock by barcode or code; its price; its warehouses, prices and lots.
        Get("Getir", (r, u) => t.StokBarkod(Q(r, "code")) is { } sb ? new
        {
            STOKBARKODNO = sb.Barkod?.Kodu ?? sb.Stok.Barkodlar.FirstOrDefault()?.Kodu ?? "", STOKISMI = sb.Stok.Adi, STOKKODU = sb.Stok.Kodu,
            STOKBIRIM1AD = sb.Stok.Birim1, FIYAT = Tables.Para(sb.Stok.SatisFiyati(1)), STOKBAKIYE = Tables.Sayi(t.StokMiktar(sb.Stok.Kodu)),
        } : null, "PrileTo", "EkoYeni");
        Get("StokAdetFiyati", (r, u) => t.Stok(Q(r, "stokKodu")) is { } s ? Tables.Para(s.SatisFiyati(1)) : "", "PrileTo", "EkoYeni");
        Get("Getir_2", (r, u) =>
        {
            var s = t.StokBarkod(Q(r, "code"))?.Stok;
            if (s == null) return null;
            string[] listeler = ["Perakende", "Toptan", "Kurumsal"];
            return new
            {
                Data = "",
                StokBilgisiModel_Depolar = t.Depolar.Select(d => Detay(d.Adi, Tables.Sayi(t.StokMiktar(s.Kodu, d.No)), s.Birim1)).ToList(),
                StokBilgisiModel_DepolarMiktarli = t.Depolar.Where(d => t.StokMiktar(s.Kodu, d.No) != 0)
                    .Select(d => Detay(d.Adi, Tables.Sayi(t.StokMiktar(s.Kodu, d.No)), s.Birim1)).ToList(),
                StokBilgisiModel_Fiyatlar = s.SatisFiyatlari.Select((f, i) => Detay(i < listeler.Length ? listeler[i] : $"Liste {i + 1}", Tables.Para(f), "TL"))
                    .Append(Detay("Alış", Tables.Para(s.AlisFiyati), "TL")).ToList(),
                StokBilgisiModel_Partiler = t.Partiler.Where(p => Tables.Same(p.StokKodu, s.Kodu))
                    .Select(p => Detay(p.PartiKodu, p.LotNo.ToString(), Tables.Sayi(t.StokMiktar(s.Kodu, null, null, p.PartiKodu, p.LotNo)))).ToList(),
            };
        }, "PrileTo", "EkoYeni");

        // ---- warehouses, staff, plans, centres, expenses ----
        Get("DepoListesi", (r, u) => t.Depolar.Select(d => new { depoID = d.No, depoAdi = d.Adi }).ToList());
        Get("PersonelListesi", (r, u) => t.Personeller.Where(p => Tables.Has($"{p.Kodu} {p.Adi} {p.Soyadi}", Q(r, "isim")))
            .Select(p => new { cari_per_kod = p.Kodu, cari_per_adi = p.Adi, cari_per_soyadi = p.Soyadi }).ToList());
        Get("SmListesi", (r, u) => t.SorumlulukMerkezleri.Where(s => Tables.Has($"{s.Kodu} {s.Adi}", Q(r, "isim")))
            .Select(s => new { som_isim = s.Adi, som_kod = s.Kodu }).ToList());
        Get("MasrafListesi", (r, u) => t.Masraflar.Select(m => new { MasrafAdi = m.Adi, MasrafKodu = m.Kodu }).ToList());
        Get("OPListesi", (r, u) => t.OdemePlanlari.Where(o => Tables.Has($"{o.Kodu} {o.Adi}", Q(r, "isim")))
            .Select(o => new { odp_no = o.No.ToString(), odp_adi = o.Adi, odp_kodu = o.Kodu }).ToList());

        // ---- cash boxes, banks (kasatip is not a filter: every box is listed) ----
        Get("KasaListesi", (r, u) => t.Kasalar.Select(k => new { kas_isim = k.Adi, kas_kod = k.Kodu, kas_doviz_cinsi = k.DovizCinsi }).ToList());
        Get("BankaListesi", (r, u) => t.Bankalar.Select(b => new { ban_ismi = b.Adi, ban_kod = b.Kodu, ban_doviz_cinsi = b.DovizCinsi }).ToList());

        // ---- places ----
        Get("IlListesi", (r, u) => t.Iller.Select(i => new { Kodu = i.Kodu, Adi = i.Adi }).ToList());
        Get("IlceListesi", (r, u) => t.Ilceler.Where(i => Q(r, "IlKodu").Length == 0 || Tables.Same(i.UstKodu, Q(r, "IlKodu")))
            .Select(i => new { IlKodu = i.UstKodu ?? "", IlAdi = t.Iller.FirstOrDefault(il => il.Kodu == i.UstKodu)?.Adi ?? "", Kodu = i.Kodu, Adi = i.Adi }).ToList());
        Get("UlkeListesi", (r, u) => t.Ulkeler.Select(i => new { Kodu = i.Kodu, Adi = i.Adi }).ToList());
        Get("VergiDairesiListesi", (r, u) => t.VergiDaireleri.Select(i => new { Kodu = i.Kodu, Adi = i.Adi }).ToList());
    }

    /// <summary>The app's VeriModel for a customer: codes, balances per currency, payment plan, region, rep.</summary>
    public static object CariVeri(Tables t, Cari c)
    {
        var op = t.OdemePlani(c.OdemePlaniNo);
        var rep = t.Personel(c.TemsilciKodu);
        double tl = t.CariBakiye(c.Kodu, 0), usd = t.CariBakiye(c.Kodu, 1), eur = t.CariBakiye(c.Kodu, 2);
        return new
        {
            CARIKODU = c.Kodu, CARIADI = c.Adi, CARITELEFON = c.Telefon ?? "", BAKIYE = Tables.Para(tl),
            TL_Bakiye = Tables.Para(tl), USD_Bakiye = Tables.Para(usd), EUR_Bakiye = Tables.Para(eur),
            BAKIYETL = Tables.Para(tl), BAKIYEDOLAR = Tables.Para(usd),
            OdemePlaniAdi = op?.Adi ?? "", OdemePlaniKodu = op?.Kodu ?? "", OdemePlaniOrtGun = (op?.OrtGun ?? 0).ToString(),
            CARIIL = t.Iller.FirstOrDefault(i => i.Kodu == c.IlKodu)?.Adi ?? "", CARIILCE = t.Ilceler.FirstOrDefault(i => i.Kodu == c.IlceKodu)?.Adi ?? "",
            CARISATISFIYATKODU = c.SatisFiyatListesi,
            BolgeKodu = c.BolgeKodu ?? "", BolgeAdi = t.Bolgeler.FirstOrDefault(b => b.Kodu == c.BolgeKodu)?.Adi ?? "",
            TemsilciKodu = c.TemsilciKodu ?? "", PersonelAdi = rep?.Adi ?? "", PersonelSoyadi = rep?.Soyadi ?? "",
        };
    }

    /// <summary>Stocks a search names: the one whose code or barcode it is, else those whose code or name contains it (empty: all).</summary>
    public static List<Stok> StokAra(Tables t, string ara) =>
        ara.Length == 0 ? t.Stoklar.ToList()
        : t.StokBarkod(ara) is { } sb ? [sb.Stok]
        : t.Stoklar.Where(s => Tables.Has(s.Kodu, ara) || Tables.Has(s.Adi, ara)).ToList();

    private static object Detay(string c1, string c2, string c3, string c4 = "") => new { Col1 = c1, Col2 = c2, Col3 = c3, Col4 = c4 };
}
