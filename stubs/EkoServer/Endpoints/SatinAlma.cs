// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>The endpoints only the purchasing and textile pages call: the retail stock picker, the open received orders of the
/// textile planned sale, an order's lines with their colour and size, and the colour/size numbers. Colours and sizes are numbered
/// 1, 2, ... in the order they first appear in the stocks' Renkler/Bedenler; a size-colour variant's number (BedenNumarasi) is
/// (colour − 1) × 40 + size.</summary>
public static class SatinAlma
{
    public static void Map(WebApplication app, Tables t)
    {
        void Get(string name, Func<HttpRequest, User, object?> answer) =>
            app.MapGet(Api.Route(name), (HttpRequest r) => Api.WithUser(t, r, u => Api.Json(answer(r, u))));
        static string Q(HttpRequest r, string key) => r.Query[key].ToString().Trim();
        static int I(HttpRequest r, string key) => int.TryParse(Q(r, key).Trim('"', ' '), out int i) ? i : 0;

        // Stocks whose code holds stokKodu (empty: all), with the retail price, tax code and quantity on hand.
        Get("PerakendeUrunListesi", (r, u) => t.Stoklar.Where(s => Tables.Has(s.Kodu, Q(r, "stokKodu"))).Select(s => new
        {
            StokAdi = s.Adi, StokKodu = s.Kodu, BirimFiyati = Tables.Para(s.SatisFiyati(1)), Vergi = VergiKodu(s.KdvOrani),
            BarkodNo = s.Barkodlar.FirstOrDefault()?.Kodu ?? "", Birim = s.Birim1, KalanStok = Tables.Sayi(t.StokMiktar(s.Kodu)),
        }).ToList());

        // The open received orders (not completed, something left to deliver): how many, and the newest yenisira of them.
        IEnumerable<Siparis> acik() => t.Siparisler.Where(s => s.Tip == "Alinan" && s.Durum != "Tamamlanan" && s.Satirlar.Any(l => l.Kalan > 0));
        Get("AlinanSiparisListesiSayisi", (r, u) => acik().Count());
        Get("AlinanSiparisListesiGetir", (r, u) => acik().OrderByDescending(s => s.Tarih).ThenByDescending(s => s.EvrakSira)
            .Take(I(r, "yenisira") is > 0 and var n ? n : int.MaxValue).Select(s => new
            {
                SiparisGuid = s.Guid, FirmaAdi = "", FirmaNo = "0", SiparisTarihi = s.Tarih, EvrakSeri = s.EvrakSeri, EvrakSira = s.EvrakSira,
                MusteriKodu = s.CariKodu, CariAdi = t.Cari(s.CariKodu)?.Adi ?? "", SiparisMiktari = (int)s.Satirlar.Sum(l => l.Miktar),
                TeslimMiktari = (int)s.Satirlar.Sum(l => l.TeslimMiktar), SiparisTutari = Math.Round(s.Tutar, 2), SiparisTeslimTarihi = s.Tarih,
                AcikMiKapaliMi = "Açık", DepoNumarasi = s.DepoNo, DepoAdi = t.Depo(s.DepoNo)?.Adi ?? "", SiparisDurumu = s.Durum,
                DovizCinsi = s.DovizCinsi, DovizKuru = 1.0, OdemePlani = s.OdemePlaniNo,
            }).ToList());

        // The lines of one order (tip 0: received, 1: given) left to deliver, with colour, size, the variant's barcode and number.
        Get("SK_StokListesiRenkBeden", (r, u) =>
        {
            var s = t.Siparisler.FirstOrDefault(s => s.Tip == (Q(r, "tip") == "1" ? "Verilen" : "Alinan")
                && Tables.Same(s.EvrakSeri, Q(r, "evrakseri")) && s.EvrakSira == I(r, "evraksira"));
            if (s == null) return new List<object>();
            return s.Satirlar.Where(l => l.Kalan > 0).Select(l => new
            {
                STOKADI = t.Stok(l.StokKodu)?.Adi ?? "", STOKKOD = l.StokKodu, BIRIMFIYAT = Tables.Para(l.BirimFiyat),
                MIKTAR = (long)Math.Round(l.Kalan), SIPARISGUID = s.Guid, Renk = l.Renk ?? "", Beden = l.Beden ?? "",
                BedenBarkod = t.Stok(l.StokKodu)?.Barkodlar.FirstOrDefault(b => Tables.Same(b.Beden, l.Beden) && Tables.Same(b.Renk, l.Renk))?.Kodu ?? "",
                BedenNumarasi = BedenNumarasi(No(Renkler(t), l.Renk), No(Bedenler(t), l.Beden)).ToString(),
            }).ToList();
        });

        // The colour and size names, numbered by their place in these lists.
        Get("RenkIsimleri", (r, u) => Renkler(t).Select(a => new { Adi = a }).ToList());
        Get("BedenIsimleri", (r, u) => Bedenler(t).Select(a => new { Adi = a }).ToList());
        // A variant barcode's colour and size numbers (0: the barcode names none).
        Get("BarkodRenkNoGetir", (r, u) => No(Renkler(t), t.StokBarkod(Q(r, "barkod"))?.Barkod?.Renk));
        Get("BarkodBedenNoGetir", (r, u) => No(Bedenler(t), t.StokBarkod(Q(r, "barkod"))?.Barkod?.Beden));
        // The variant number of a colour and a size number.
        Get("BedenNoGetir", (r, u) => BedenNumarasi(I(r, "renk"), I(r, "beden")));
    }

    static List<string> Renkler(Tables t) => t.Stoklar.SelectMany(s => s.Renkler).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
    static List<string> Bedenler(Tables t) => t.Stoklar.SelectMany(s => s.Bedenler).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
    static int No(List<string> adlar, string? ad) => string.IsNullOrWhiteSpace(ad) ? 0 : adlar.FindIndex(a => Tables.Same(a, ad)) + 1;
    static int BedenNumarasi(int renk, int beden) => renk <= 0 || beden <= 0 ? 0 : (renk - 1) * 40 + beden;
    /// <summary>The app's tax code of a VAT rate: 1 none, 2 1%, 3 up to 10%, 4 above.</summary>
    static int VergiKodu(int oran) => oran <= 0 ? 1 : oran <= 1 ? 2 : oran <= 10 ? 3 : 4;
}
