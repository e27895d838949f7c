// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using System.Globalization;
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>The report endpoints (Rapor menus and Siparisler.Siparis1): every answer is summed and grouped
/// from the movement tables over the asked date range.</summary>
public static class Rapor
{
    /// <summary>Numbers as the phone (tr-TR) writes and parses them: decimal comma, dot between thousands.</summary>
    internal static readonly NumberFormatInfo Tr = new() { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };
    static readonly string[] DovizAdi = ["TL", "USD", "EUR"];

    public static void Map(WebApplication app, Tables t)
    {
        void Get(string name, Func<HttpRequest, User, object?> answer)
        {
            // an endpoint another module's file has mapped already (shared by its pages) is left to it
            var route = Api.Route(name).TrimEnd('/');
            if (((IEndpointRouteBuilder)app).DataSources.SelectMany(d => d.Endpoints).OfType<RouteEndpoint>()
                .Any(e => string.Equals(e.RoutePattern.RawText?.TrimEnd('/'), route, StringComparison.OrdinalIgnoreCase)))
                return;
            app.MapGet(Api.Route(name), (HttpRequest r) => Api.WithUser(t, r, u => Api.Json(answer(r, u))));
        }

        // ---- customers (Cariler1, PopupCari) ----

        // The customer's movements in the range; EvrakTip is the index of the app's document-type list.
        Get("CarilerRaporu", (r, u) => t.CariHareketleri
            .Where(h => Tables.Same(h.CariKodu, Q(r, "code")) && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2")))
            .OrderBy(h => h.Tarih).ThenBy(h => h.EvrakSira)
            .Select(h => new { EvrakTip = CariEvrakTip(h), Tarih = h.Tarih.ToString("dd.MM.yyyy"), h.EvrakSira, Tutar = Tables.Para(h.Borc + h.Alacak) })
            .ToList());

        // The stock lines of one invoice (tip 63 sales, 0 purchase), and their total as the label shows it.
        Get("CarilerRaporuPopup2Yeni", (r, u) => FaturaSatirlari(t, r)
            .Select(h => new { StokAdi = t.Stok(h.StokKodu)?.Adi ?? h.StokKodu, Miktar = Tables.Sayi(h.Miktar), BirimFiyati = Tables.Para(h.BirimFiyat), Tutar = Tables.Para(h.Tutar) })
            .ToList());
        Get("CarilerRaporuPopupToplam", (r, u) => FaturaSatirlari(t, r).Sum(h => h.Tutar).ToString("N2", Tr));

        // The customer's TL balance; decimal text as the phone (tr-TR) parses it.
        Get("CariAnalizGetir", (r, u) => new { BakiyeTutari = t.CariBakiye(Q(r, "deger")).ToString("0.00", Tr) });

        // ---- stock (Stoklar1) ----

        Get("StoklarRaporu", (r, u) => t.StokHareketleri
            .Where(h => Tables.Same(h.StokKodu, Q(r, "code")) && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2")))
            .OrderBy(h => h.Tarih).ThenBy(h => h.EvrakSira)
            .Select(h => new { EvrakTip = h.EvrakTipKodu.ToString(), Tarih = h.Tarih.ToString("dd.MM.yyyy"), h.EvrakSira, CariAdi = t.Cari(h.CariKodu)?.Adi ?? "", Tutar = Tables.Para(h.Tutar) })
            .ToList());

        // ---- orders (Siparis1) ----

        Get("SiparisAyrintisi", (r, u) => t.Siparisler
            .Where(s => Tables.InAralik(s.Tarih, Q(r, "tarih1"), Q(r, "tarih2")) && (Q(r, "carikodu") == "" || Tables.Same(s.CariKodu, Q(r, "carikodu"))))
            .OrderBy(s => s.Tarih).ThenBy(s => s.EvrakSira)
            .SelectMany(s => s.Satirlar.Where(l => Q(r, "stokkodu") == "" || Tables.Same(l.StokKodu, Q(r, "stokkodu"))).Select(l => new
            {
                Tarih = s.Tarih.ToString("dd.MM.yyyy"), CariKodu = s.CariKodu, CariAdi = t.Cari(s.CariKodu)?.Adi ?? "", l.StokKodu, StokAdi = t.Stok(l.StokKodu)?.Adi ?? "",
                s.EvrakSeri, s.EvrakSira, Miktar = Tables.Sayi(l.Miktar), TeslimMiktar = Tables.Sayi(l.TeslimMiktar), KalanMiktar = Tables.Sayi(l.Kalan),
                BirimFiyati = Tables.Para(l.BirimFiyat), Tutar = Tables.Para(l.Tutar),
            }))
            .ToList());

        // ---- staff sales (PersonelSatisRapor): net sales of the user's sales rep (all reps when the user is none) ----

        Get("CariPersonelHareketAnalizGetirAnaGrup", (r, u) => PersonelSatislari(t, r, u)
            .GroupBy(h => t.Stok(h.StokKodu)?.AnaGrupKodu ?? "")
            .Select(g => PersonelSatiri(g.Key, null, AnaGrupAdi(t, g.Key), null, g.Sum(Net), g.Sum(NetTutar)))
            .ToList());
        Get("CariPersonelHareketAnalizGetirAltGrup", (r, u) => PersonelSatislari(t, r, u)
            .Where(h => Tables.Same(t.Stok(h.StokKodu)?.AnaGrupKodu, Q(r, "AnagrupKodu")))
            .GroupBy(h => h.StokKodu)
            .Select(g => PersonelSatiri(Q(r, "AnagrupKodu"), null, t.Stok(g.Key)?.Adi ?? g.Key, null, g.Sum(Net), g.Sum(NetTutar)))
            .ToList());
        Get("CariPersonelHareketGetir", (r, u) => PersonelSatislari(t, r, u)
            .OrderBy(h => h.Tarih).ThenBy(h => h.EvrakSira)
            .Select(h => PersonelSatiri(t.Stok(h.StokKodu)?.AnaGrupKodu, h.Tarih.ToString("dd.MM.yyyy"), t.Stok(h.StokKodu)?.Adi ?? h.StokKodu, t.Cari(h.CariKodu)?.Adi ?? "", Net(h), NetTutar(h)))
            .ToList());

        // ---- movement cube (Alacakverecek): customer movements; paraBirimi 0 TL, 1 USD, 2 EUR, 3 all ----

        Get("AlacakVerecekKupGetir", (r, u) => t.CariHareketleri
            .Where(h => Tables.InAralik(h.Tarih, Q(r, "baslamaTarihi"), Q(r, "bitisTarihi")) && (Q(r, "paraBirimi") is "" or "3" || Q(r, "paraBirimi") == h.DovizCinsi.ToString()))
            .Select(h => (h, sm: SorumlulukMerkezi(t, h)))
            .Where(x => Q(r, "srmMerkeziKodu") == "" || Tables.Same(x.sm, Q(r, "srmMerkeziKodu")))
            .OrderBy(x => x.h.Tarih).ThenBy(x => x.h.EvrakSira)
            .Select(x => new
            {
                x.h.EvrakSeri, EvrakSıra = x.h.EvrakSira, SatırNo = 0, x.h.Tarih, EvrakCinsi = x.h.Tip, EvrakTipi = x.h.Borc > 0 ? "Borç" : "Alacak",
                Vade = (x.h.Vade ?? x.h.Tarih).ToString("dd.MM.yyyy"), GIBFaturaNo = x.h.EvrakSeri + x.h.EvrakSira, ParaBirimi = Doviz(x.h.DovizCinsi),
                AlternatifDövizBorç = 0.0, AlternatifDövizAlacak = 0.0, Borç = x.h.Borc, Alacak = x.h.Alacak, Vergi = 0.0, İskonto = 0.0,
                Cinsi = x.h.Tip, CariCinsi = "Cari", Cari = t.Cari(x.h.CariKodu)?.Adi ?? "", x.h.CariKodu, Açıklama = x.h.Aciklama ?? "",
                StokKodu = "", StokAdı = "", Miktar = 0.0,
                KarşıHesapCinsi = x.h.KasaKodu != null ? "Kasa" : x.h.BankaKodu != null ? "Banka" : "",
                KarşıHesapKodu = x.h.KasaKodu ?? x.h.BankaKodu ?? "",
                KarşıHesapAdı = t.Kasalar.Concat(t.Bankalar).FirstOrDefault(k => Tables.Same(k.Kodu, x.h.KasaKodu ?? x.h.BankaKodu))?.Adi ?? "",
                SrmMerkeziKodu = x.sm ?? "", SrmMerkeziAdi = t.SorumlulukMerkezleri.FirstOrDefault(k => Tables.Same(k.Kodu, x.sm))?.Adi ?? "",
            })
            .ToList());

        // ---- purchases (AlisRaporu): purchase invoices into the warehouse (0: all) ----

        Get("RAPORAlisRaporu", (r, u) => t.StokHareketleri
            .Where(h => h.Tip == HareketTip.Alis && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2")) && (Int(r, "GirisDepoNo") is 0 || h.GirisDepo == Int(r, "GirisDepoNo")))
            .GroupBy(h => (h.EvrakSeri, h.EvrakSira))
            .OrderBy(g => g.First().Tarih).ThenBy(g => g.Key.EvrakSira)
            .Select(g =>
            {
                var h0 = g.First();
                var cari = t.Cari(h0.CariKodu);
                double meblag = g.Sum(h => h.Tutar + h.Kdv);
                return new
                {
                    BelgeNo = g.Key.EvrakSeri + g.Key.EvrakSira, Seri = g.Key.EvrakSeri, Sira = g.Key.EvrakSira, CariKodu = h0.CariKodu ?? "", CariAdi = cari?.Adi ?? "",
                    Meblag = meblag, KullanilanMeblag = 0.0, KalanMeblag = meblag, ParaBirimi = Doviz(cari?.DovizCinsi ?? 0), Tarih = h0.Tarih,
                    VadeTarihi = h0.Tarih.AddDays(t.OdemePlani(cari?.OdemePlaniNo ?? 0)?.OrtGun ?? 0), Kur = 1.0,
                    ChaDetayListesi = g.Select(h => new
                    {
                        EvrakTip = "0", CariKodu = h.CariKodu ?? "", CariAdi = cari?.Adi ?? "", Aciklama = t.Stok(h.StokKodu)?.Adi ?? h.StokKodu, Seri = h.EvrakSeri, Sira = h.EvrakSira,
                        h.Miktar, h.BirimFiyat, AraToplam = h.Tutar, Iskonto = 0.0, Vergi = h.Kdv, Toplam = h.Tutar + h.Kdv,
                        Meblag = h.Tutar + h.Kdv, KullanilanMeblag = 0.0, KalanMeblag = h.Tutar + h.Kdv, ParaBirimi = Doviz(cari?.DovizCinsi ?? 0), h.Tarih, VadeTarihi = h.Tarih, Kur = 1.0,
                        BelgeNo = h.EvrakSeri + h.EvrakSira,
                    }).ToList(),
                };
            })
            .ToList());

        // ---- customer balances, cheques ----

        Get("RAPORCariBakiyeRaporu", (r, u) => t.Cariler
            .Where(c => Q(r, "CariGrupKodu") == "" || Tables.Same(c.GrupKodu, Q(r, "CariGrupKodu")))
            .Select(c => new { CariKodu = c.Kodu, CariAdı = c.Adi, GrupKodu = c.GrupKodu ?? "", GrupAdı = t.CariGruplari.FirstOrDefault(g => Tables.Same(g.Kodu, c.GrupKodu))?.Adi ?? "", Bakiye = t.CariBakiye(c.Kodu, c.DovizCinsi) })
            .ToList());

        // Cheques taken from customers: where each one is (its bank when given to one, else the portfolio).
        Get("RAPORCekRaporu", (r, u) => t.CariHareketleri
            .Where(h => h.Tip == HareketTip.Cek && (Q(r, "CariKodu") == "" || Tables.Same(h.CariKodu, Q(r, "CariKodu"))) && (Q(r, "BankaKodu") == "" || Tables.Same(h.BankaKodu, Q(r, "BankaKodu"))))
            .OrderBy(h => h.Vade ?? h.Tarih)
            .Select(h =>
            {
                var banka = t.Bankalar.FirstOrDefault(b => Tables.Same(b.Kodu, h.BankaKodu));
                var kasa = t.Kasalar.FirstOrDefault(k => Tables.Same(k.Kodu, h.KasaKodu));
                return new
                {
                    Vade_Tarihi = h.Vade ?? h.Tarih, BankaKodu = h.BankaKodu ?? "", Bankası = banka?.Adi ?? "", NeredeKodu = banka?.Kodu ?? kasa?.Kodu ?? "",
                    Nerede = banka?.Adi ?? kasa?.Adi ?? "Portföy", Tutar = h.Alacak + h.Borc, Döviz_Cinsi = Doviz(h.DovizCinsi),
                };
            })
            .ToList());

        // ---- sales by warehouse ----

        Get("RAPORCiroRaporuDepoBazli", (r, u) => Satislar(t, r)
            .GroupBy(h => Depo(h))
            .OrderBy(g => g.Key)
            .Select(g => new { DepoKodu = (int?)g.Key, DepoAdı = t.Depo(g.Key)?.Adi ?? "", SatışTutarı = (double?)g.Sum(NetTutar) })
            .ToList());

        Get("RAPORDepoBazliSatisRaporu", (r, u) =>
        {
            var depolar = Liste(Q(r, "SeciliDepolarKod")).Select(int.Parse).Where(n => n != 0).ToList();
            if (depolar.Count == 0) depolar = t.Depolar.OrderBy(d => d.No).Select(d => d.No).ToList();
            return Satislar(t, r)
                .Where(h => Tables.Same(t.Stok(h.StokKodu)?.AnaGrupKodu, Q(r, "AnaGrupKod")) || Q(r, "AnaGrupKod") == "")
                .Where(h => Tables.Same(t.Stok(h.StokKodu)?.AltGrupKodu, Q(r, "AltGrupKod")) || Q(r, "AltGrupKod") == "")
                .GroupBy(h => h.StokKodu)
                .OrderBy(g => g.Key)
                .Select(g =>
                {
                    var s = t.Stok(g.Key);
                    var row = new Dictionary<string, object?>
                    {
                        ["StokKodu"] = g.Key, ["StokAdı"] = s?.Adi ?? "", ["AnaGrupKodu"] = s?.AnaGrupKodu ?? "", ["AnaGrupAdı"] = AnaGrupAdi(t, s?.AnaGrupKodu),
                        ["AltGrupKodu"] = s?.AltGrupKodu ?? "", ["AltGrupAdı"] = t.AltGruplar.FirstOrDefault(k => Tables.Same(k.Kodu, s?.AltGrupKodu))?.Adi ?? "",
                        ["SatışFiyatı"] = s?.SatisFiyati(1), ["ParaBirimi"] = Doviz(s?.DovizCinsi ?? 0),
                        ["ToplamSatışMiktarı"] = g.Sum(Net), ["ToplamSatışTutarı"] = g.Sum(NetTutar), ["Birim"] = s?.Birim1 ?? "",
                    };
                    for (int i = 0; i < 10; i++)
                    {
                        var ds = i < depolar.Count ? g.Where(h => Depo(h) == depolar[i]).ToList() : null;
                        row[$"Depo{i + 1}SatışMiktarı"] = ds?.Sum(Net);
                        row[$"Depo{i + 1}SatışTutarı"] = ds?.Sum(NetTutar);
                    }
                    return row;
                })
                .ToList();
        });

        // Per stock sold from the warehouse (0: all): sales against the stock's cost.
        Get("RAPORSatilanMalinKarlilikveMaliyetRaporu", (r, u) => Satislar(t, r)
            .Where(h => Int(r, "DepoNo") is 0 || Depo(h) == Int(r, "DepoNo"))
            .GroupBy(h => h.StokKodu)
            .OrderBy(g => g.Key)
            .Select(g =>
            {
                var s = t.Stok(g.Key);
                double miktar = g.Sum(Net), tutar = g.Sum(NetTutar), maliyet = s?.Maliyet ?? 0, kar = tutar - miktar * maliyet;
                return new
                {
                    StokKodu = g.Key, StokAdı = s?.Adi ?? "", AlışFiyatı = (double?)maliyet, SatışFiyatı = s?.SatisFiyati(1),
                    SatışBirimFiyatı = (double?)(miktar == 0 ? 0 : Math.Round(tutar / miktar, 2)), SatışMiktarı = (double?)miktar, SatışTutarı = (double?)tutar,
                    ToplamKar = (double?)Math.Round(kar, 2), KarOranı = (double?)(tutar == 0 ? 0 : Math.Round(kar / tutar * 100, 2)),
                };
            })
            .ToList());

        // ---- warehouse position: each stock's quantity against the warehouse's capacity for it ----

        Get("RAPORDepoPozisyonu", (r, u) => t.DepoKapasiteleri
            .Where(k => (Q(r, "StokKoduListesi") == "" || Liste(Q(r, "StokKoduListesi")).Any(s => Tables.Same(s, k.StokKodu)))
                     && (Q(r, "DepoKoduListesi") == "" || Liste(Q(r, "DepoKoduListesi")).Contains(k.DepoNo.ToString())))
            .OrderBy(k => k.DepoNo).ThenBy(k => k.StokKodu)
            .Select(k =>
            {
                double miktar = t.StokMiktar(k.StokKodu, k.DepoNo);
                return new
                {
                    DepoKodu = k.DepoNo, DepoAdı = t.Depo(k.DepoNo)?.Adi ?? "", k.StokKodu, StokAdı = t.Stok(k.StokKodu)?.Adi ?? "", DepoKapasite = (double?)k.Kapasite,
                    DepodakiMiktar = (double?)miktar, DolulukYüzdesi = (double?)(k.Kapasite == 0 ? 0 : Math.Round(miktar / k.Kapasite * 100, 2)), KalanKapasite = (double?)(k.Kapasite - miktar),
                };
            })
            .ToList());

        // ---- stock purchases per stock (with each purchase), stock status on a day ----

        Get("RAPORStokAlimDetayliRaporu", (r, u) => t.StokHareketleri
            .Where(h => h.Tip == HareketTip.Alis && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2")) && Grupta(t, r, h.StokKodu, "AnaGrupKodu", "AltGrupKodu"))
            .GroupBy(h => h.StokKodu)
            .OrderBy(g => g.Key)
            .Select(g =>
            {
                var s = t.Stok(g.Key);
                var row = StokSatiri(t, s, g.Key, d => g.Where(h => d == null || h.GirisDepo == d).Sum(h => h.Miktar));
                row["Alımlar"] = g.OrderBy(h => h.Tarih).Select(h => new { CariKodu = h.CariKodu ?? "", CariAdı = t.Cari(h.CariKodu)?.Adi ?? "", h.Tarih, h.Miktar, AlışFiyatı = h.BirimFiyat, h.Tutar }).ToList();
                return row;
            })
            .ToList());

        Get("RAPORStokDurumu", (r, u) =>
        {
            var gun = Tables.Tarih(Q(r, "tarih")) ?? DateTime.Today;
            return t.Stoklar
                .Where(s => Grupta(t, r, s.Kodu, "AnaGrupKodu", "AltGrupKodu"))
                .OrderBy(s => s.Kodu)
                .Select(s =>
                {
                    var row = StokSatiri(t, s, s.Kodu, d => t.StokMiktar(s.Kodu, d, gun));
                    foreach (var k in new[] { "Kalinlik", "Ebat", "Boy", "Kalite", "Renk", "Model", "Kategori", "Özel" }) row[k] = "";
                    row["Ana_Grup"] = row["AnaGrupAdı"];
                    row["Alt_Grup"] = row["AltGrupAdı"];
                    row["Birim1"] = s.Birim1;
                    return row;
                })
                .ToList();
        });

        // ---- production, consumption, waste, lots ----

        Get("RAPORGunlukUretim", (r, u) => t.StokHareketleri
            .Where(h => h.Tip is HareketTip.Uretim or HareketTip.UretimeCikis && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2")))
            .OrderBy(h => h.Tarih).ThenBy(h => h.EvrakSira)
            .Select(h => new
            {
                Vardiya = h.Tarih.Hour < 16 ? "1" : "2", Tarih = (DateTime?)h.Tarih.Date, Yıl = (int?)h.Tarih.Year, Ay = (int?)h.Tarih.Month, Gün = (int?)h.Tarih.Day, Saat = h.Tarih.ToString("HH:mm"),
                ÜretimTüketim = h.Tip == HareketTip.Uretim ? "Üretim" : "Tüketim", Normalİade = "Normal", İşEmri = h.Aciklama ?? "", h.EvrakSeri, EvrakSıra = (int?)h.EvrakSira,
                EvrakTarih = (DateTime?)h.Tarih, Kullanıcı = u.User_name, GirişDepoKodu = h.GirisDepo, GirişDepoAdı = DepoAdi(t, h.GirisDepo),
                ÇıkışDepoKodu = h.CikisDepo ?? 0, ÇıkışDepoAdı = DepoAdi(t, h.CikisDepo), SorumlulukMerkeziKodu = h.SorumlulukMerkezi ?? "",
                SorumlulukMerkeziAdı = t.SorumlulukMerkezleri.FirstOrDefault(k => Tables.Same(k.Kodu, h.SorumlulukMerkezi))?.Adi ?? "",
                h.StokKodu, StokAdı = t.Stok(h.StokKodu)?.Adi ?? "", GerçekleşenMiktar = (double?)h.Miktar,
                PlanlananMiktar = (double?)null, Fark = (double?)null, Birim = t.Stok(h.StokKodu)?.Birim1 ?? "",
            })
            .ToList());

        Get("RAPORSarfRaporu", (r, u) => SarfFire(t, r, HareketTip.Sarf));
        Get("RAPORFireRaporu", (r, u) => SarfFire(t, r, HareketTip.Fire));

        // Every movement of a lot (of the stock, lot and number asked; empty: all), with the lot's running quantity.
        Get("RAPORPartiFoy", (r, u) =>
        {
            double kalan = 0;
            (string, string?) parti = ("", null);
            return t.StokHareketleri
                .Where(h => h.PartiKodu != null && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2"))
                         && (Q(r, "StokKodu") == "" || Tables.Same(h.StokKodu, Q(r, "StokKodu")))
                         && (Q(r, "PartiKodu") == "" || (Tables.Same(h.PartiKodu, Q(r, "PartiKodu")) && (Q(r, "LotNo") == "" || h.LotNo == Int(r, "LotNo")))))
                .OrderBy(h => h.StokKodu).ThenBy(h => h.PartiKodu).ThenBy(h => h.Tarih).ThenBy(h => h.Id)
                .Select(h =>
                {
                    double giren = h.GirisDepo != null && h.CikisDepo == null ? h.Miktar : 0, cikan = h.CikisDepo != null && h.GirisDepo == null ? h.Miktar : 0;
                    if (parti != (h.StokKodu, h.PartiKodu)) (parti, kalan) = ((h.StokKodu, h.PartiKodu), 0);
                    kalan += giren - cikan;
                    return new
                    {
                        Tarih = h.Tarih.ToString("dd.MM.yyyy"), Zaman = h.Tarih.ToString("HH:mm"), Kullanıcı = u.User_name, İşMerkeziKodu = h.SorumlulukMerkezi ?? "",
                        İşMerkeziAdı = t.SorumlulukMerkezleri.FirstOrDefault(k => Tables.Same(k.Kodu, h.SorumlulukMerkezi))?.Adi ?? "", İşEmriKodu = "", İşEmriAdı = "",
                        CariKodu = h.CariKodu ?? "", CariAdı = t.Cari(h.CariKodu)?.Adi ?? "", Adres = t.Cari(h.CariKodu)?.Adresler.FirstOrDefault()?.Metin ?? "",
                        EvrakTarih = (DateTime?)h.Tarih, EvrakTipi = h.Tip, HareketCinsi = h.Tip, HareketTipi = giren > 0 ? "Giriş" : cikan > 0 ? "Çıkış" : "Transfer",
                        Normalİade = h.Tip is HareketTip.SatisIade or HareketTip.AlisIade ? "İade" : "Normal", Depo = DepoAdi(t, h.GirisDepo ?? h.CikisDepo),
                        h.StokKodu, StokAdı = t.Stok(h.StokKodu)?.Adi ?? "", Parti = h.PartiKodu, Lot = h.LotNo, GirenMiktar = (double?)giren, ÇıkanMiktar = (double?)cikan,
                        Miktar = (double?)kalan, Birim = t.Stok(h.StokKodu)?.Birim1 ?? "",
                    };
                })
                .ToList();
        });
    }

    static string Q(HttpRequest r, string name) => r.Query[name].ToString().Trim();
    static int Int(HttpRequest r, string name) => int.TryParse(Q(r, name), out var n) ? n : 0;
    static string[] Liste(string s) => s.Split([',', ';'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    static string Doviz(byte d) => d < DovizAdi.Length ? DovizAdi[d] : "";
    static string DepoAdi(Tables t, int? no) => no is { } n ? t.Depo(n)?.Adi ?? "" : "";
    static string AnaGrupAdi(Tables t, string? kodu) => t.AnaGruplar.FirstOrDefault(k => Tables.Same(k.Kodu, kodu))?.Adi ?? "";

    /// <summary>The app's document-type index (Cariler1's list) of a customer movement.</summary>
    static string CariEvrakTip(CariHareket h) => h.Tip switch
    {
        HareketTip.SatisFaturasi or HareketTip.AlisIadeFaturasi => "63",
        HareketTip.AlisFaturasi or HareketTip.SatisIadeFaturasi => "0",
        HareketTip.Tahsilat => "1",
        HareketTip.Odeme => "64",
        HareketTip.Senet => "3",
        HareketTip.Cek => "4",
        _ => h.Borc > 0 ? "31" : "32",
    };

    /// <summary>The stock lines of the invoice a customer-movement row names (tip 63: a sale, else a purchase return; 0: a purchase, else a sales return).</summary>
    static IEnumerable<StokHareket> FaturaSatirlari(Tables t, HttpRequest r)
    {
        string[] tipler = Q(r, "tip") switch
        {
            "63" => [HareketTip.Satis, HareketTip.AlisIade],
            "0" => [HareketTip.Alis, HareketTip.SatisIade],
            _ => [],
        };
        // the number alone is asked: the invoice of the plain type wins over a return with the same number
        return t.StokHareketleri.Where(h => tipler.Contains(h.Tip) && h.EvrakSira == Int(r, "EvrakSira"))
            .GroupBy(h => (h.EvrakSeri, h.Tip)).OrderBy(g => Array.IndexOf(tipler, g.Key.Tip)).FirstOrDefault() ?? Enumerable.Empty<StokHareket>();
    }

    /// <summary>Sales and sales returns in the range tarih1..tarih2.</summary>
    static IEnumerable<StokHareket> Satislar(Tables t, HttpRequest r) =>
        t.StokHareketleri.Where(h => h.Tip is HareketTip.Satis or HareketTip.SatisIade && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2")));

    static bool Iade(StokHareket h) => h.Tip == HareketTip.SatisIade;
    static double Net(StokHareket h) => Iade(h) ? -h.Miktar : h.Miktar;
    static double NetTutar(StokHareket h) => Iade(h) ? -h.Tutar : h.Tutar;
    static int Depo(StokHareket h) => (Iade(h) ? h.GirisDepo : h.CikisDepo) ?? 0;

    static IEnumerable<StokHareket> PersonelSatislari(Tables t, HttpRequest r, User u) =>
        t.StokHareketleri.Where(h => h.Tip is HareketTip.Satis or HareketTip.SatisIade && Tables.InAralik(h.Tarih, Q(r, "baslama"), Q(r, "bitis"))
            && (string.IsNullOrEmpty(u.PersonelKodu) || Tables.Same(h.PersonelKodu ?? t.Cari(h.CariKodu)?.TemsilciKodu, u.PersonelKodu)));

    static object PersonelSatiri(string? anaGrup, string? tarih, string stok, string? cari, double miktar, double tutar) => new
    {
        AnaGrupKodu = anaGrup ?? "", Tarih = tarih, Cari = cari, Stok = stok, Miktar = (double?)miktar, Tutar = (double?)Math.Round(tutar, 2),
        Miktar2 = miktar.ToString("N2", Tr), Tutar2 = tutar.ToString("N2", Tr),
    };

    /// <summary>The responsibility centre of a customer movement: that of the stock lines of the same document.</summary>
    static string? SorumlulukMerkezi(Tables t, CariHareket h) =>
        t.StokHareketleri.FirstOrDefault(s => s.EvrakSeri == h.EvrakSeri && s.EvrakSira == h.EvrakSira && Tables.Same(s.CariKodu, h.CariKodu))?.SorumlulukMerkezi;

    static bool Grupta(Tables t, HttpRequest r, string stokKodu, string ana, string alt) =>
        (Q(r, ana) == "" || Tables.Same(t.Stok(stokKodu)?.AnaGrupKodu, Q(r, ana))) && (Q(r, alt) == "" || Tables.Same(t.Stok(stokKodu)?.AltGrupKodu, Q(r, alt)));

    /// <summary>A stock row of the purchase/status reports: its groups and a quantity for all warehouses (null) and for warehouses 1..10.</summary>
    static Dictionary<string, object?> StokSatiri(Tables t, Stok? s, string kodu, Func<int?, double> miktar)
    {
        var row = new Dictionary<string, object?>
        {
            ["StokKodu"] = kodu, ["StokAdı"] = s?.Adi ?? "", ["Cinsi"] = "Ticari Mal",
            ["AnaGrupKodu"] = s?.AnaGrupKodu ?? "", ["AnaGrupAdı"] = AnaGrupAdi(t, s?.AnaGrupKodu),
            ["AltGrupKodu"] = s?.AltGrupKodu ?? "", ["AltGrupAdı"] = t.AltGruplar.FirstOrDefault(k => Tables.Same(k.Kodu, s?.AltGrupKodu))?.Adi ?? "",
            ["TümDepolar"] = miktar(null), ["Birim"] = s?.Birim1 ?? "", ["SatışFiyatı"] = s?.SatisFiyati(1) ?? 0, ["ParaBirimi"] = Doviz(s?.DovizCinsi ?? 0),
        };
        for (int d = 1; d <= 10; d++) row["Depo" + d] = miktar(d);
        return row;
    }

    static List<object> SarfFire(Tables t, HttpRequest r, string tip) => t.StokHareketleri
        .Where(h => h.Tip == tip && Tables.InAralik(h.Tarih, Q(r, "tarih1"), Q(r, "tarih2"))
                 && (Q(r, "StokKoduListesi") == "" || Liste(Q(r, "StokKoduListesi")).Any(s => Tables.Same(s, h.StokKodu))))
        .OrderBy(h => h.Tarih).ThenBy(h => h.EvrakSira)
        .Select(h =>
        {
            var s = t.Stok(h.StokKodu);
            var gider = t.Masraflar.FirstOrDefault(m => Tables.Same(m.Kodu, h.Aciklama));
            return (object)new
            {
                Tarih = (DateTime?)h.Tarih, Yıl = (int?)h.Tarih.Year, Ay = (int?)h.Tarih.Month, AyYıl = h.Tarih.ToString("MM.yyyy"), h.StokKodu, StokAdı = s?.Adi ?? "",
                GirişDepoKodu = h.GirisDepo, GirişDepoAdı = DepoAdi(t, h.GirisDepo), ÇıkışDepoKodu = h.CikisDepo, ÇıkışDepoAdı = DepoAdi(t, h.CikisDepo),
                ProjeKodu = "", ProjeAdı = "", SrmMerkeziKodu = h.SorumlulukMerkezi ?? "",
                SrmMerkeziAdı = t.SorumlulukMerkezleri.FirstOrDefault(k => Tables.Same(k.Kodu, h.SorumlulukMerkezi))?.Adi ?? "",
                GiderKodu = gider?.Kodu ?? "", GiderAdı = gider?.Adi ?? "", Açıklama = h.Aciklama ?? "", Miktar = (double?)h.Miktar, Birim = s?.Birim1 ?? "",
                Tutar = (double?)h.Tutar, ParaBirimi = Doviz(s?.DovizCinsi ?? 0),
            };
        })
        .ToList();
}
