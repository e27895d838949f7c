// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>Order and offer status (waiting, approved, completed) with their lines, totals, approval and mail;
/// the favourite stocks (SKKulanilanStoklar).</summary>
public static class Durum
{
    public static void Map(WebApplication app, Tables t)
    {
        void Get(string name, Func<HttpRequest, User, object?> answer) =>
            app.MapGet(Api.Route(name), (HttpRequest r) => Api.WithUser(t, r, u => Api.Json(answer(r, u))));
        static string Q(HttpRequest r, string key) => r.Query[key].ToString().Trim();

        // The documents in one state, of one customer (CariKod empty: all), dated in the range, oldest first.
        List<object> Liste(List<Siparis> evraklar, HttpRequest r, string durumKey) =>
            evraklar.Where(s => Tables.Same(s.Durum, Q(r, durumKey)) && (Q(r, "CariKod").Length == 0 || Tables.Same(s.CariKodu, Q(r, "CariKod")))
                    && Tables.InAralik(s.Tarih, Q(r, "BaslamaTarihi"), Q(r, "BitisTarihi")))
                .OrderBy(s => s.Tarih).ThenBy(s => s.EvrakSeri).ThenBy(s => s.EvrakSira)
                .Select(s => Model(t, s, null)).ToList();
        Get("SiparisDurumuGetirOnaylananBekleyenTamamlanan", (r, u) => Liste(t.Siparisler, r, "SiparisTuru"));
        Get("TeklifDurumuGetirOnaylananBekleyenTamamlanan", (r, u) => Liste(t.Teklifler, r, "TeklifTuru"));

        // The popup of each list page: the lines of the document (evrakseri, evrakno) in that state, and their total.
        foreach (var durum in new[] { "Bekleyen", "Onaylanan", "Tamamlanan" })
            foreach (var (ad, tablo) in new[] { ("Siparis", t.Siparisler), ("Teklif", t.Teklifler) })
            {
                Siparis? Evrak(HttpRequest r) => Bul(tablo, Q(r, "evrakseri"), Q(r, "evrakno"), durum);
                Get($"{durum}Popup{ad}", (r, u) => Evrak(r) is { } s ? s.Satirlar.Select(l => Model(t, s, l)).ToList() : new List<object>());
                Get($"{durum}PopupToplam{ad}", (r, u) => Math.Round(Evrak(r)?.Tutar ?? 0, 2));
            }

        // Approval: a waiting document (of that customer, when given) becomes approved.
        object Onayla(List<Siparis> tablo, HttpRequest r)
        {
            var s = Bul(tablo, Q(r, "evrakseri"), Q(r, "evrakno"), "Bekleyen");
            if (s == null || (Q(r, "carikod").Length > 0 && !Tables.Same(s.CariKodu, Q(r, "carikod"))))
                return "Bekleyen evrak bulunamadı";
            s.Durum = "Onaylanan";
            return "Onaylandı";
        }
        Get("SiparisOnaylama", (r, u) => Onayla(t.Siparisler, r));
        Get("TeklifOnaylama", (r, u) => Onayla(t.Teklifler, r));

        // The approval mail to the manager's address (yoneticiMail), kept in the Mailler table.
        object Gonder(List<Siparis> tablo, string ad, HttpRequest r, User u)
        {
            var s = Bul(tablo, Q(r, "evrakNoSeri"), Q(r, "evrakNoSira"), null);
            if (s == null) return "Evrak bulunamadı";
            t.Mailler.Add(new Mail
            {
                Tarih = DateTime.Now, Kime = Q(r, "yoneticiMail"), Gonderen = u.User_name, Evrak = $"{ad} {s.EvrakSeri}-{s.EvrakSira}",
                Konu = $"{s.EvrakSeri}-{s.EvrakSira} {t.Cari(s.CariKodu)?.Adi ?? s.CariKodu}: {s.Durum} ({Tables.Para(s.Tutar)})",
            });
            return "Mail gönderildi";
        }
        Get("SiparisMail", (r, u) => Gonder(t.Siparisler, "Siparis", r, u));
        Get("TeklifMail", (r, u) => Gonder(t.Teklifler, "Teklif", r, u));

        // The user's favourite stocks, and adding (durum=true) or removing (durum=false) one.
        Get("SKKulanilanStoklar", (r, u) => t.SikKullanilanStoklar.Where(f => Tables.Same(f.User_name, u.User_name))
            .Select(f => t.Stok(f.StokKodu)).OfType<Stok>().Select(s => new
            {
                StokKodu = s.Kodu, StokAdi = s.Adi, Birim = s.Birim1, Vergi = s.KdvOrani, KalanStok = Tables.Sayi(t.StokMiktar(s.Kodu)),
                BirimFiyati = Tables.Para(s.SatisFiyati(1)), BirimFiyatiAlis = Tables.Para(s.AlisFiyati), Barkodu = s.Barkodlar.FirstOrDefault()?.Kodu ?? "",
            }).ToList());
        Get("SKKulanilanStoklarCikarma", (r, u) =>
        {
            string kod = Q(r, "code");
            if (t.Stok(kod) == null) return "Stok bulunamadı";
            t.SikKullanilanStoklar.RemoveAll(f => Tables.Same(f.User_name, u.User_name) && Tables.Same(f.StokKodu, kod));
            if (!Q(r, "durum").Equals("false", StringComparison.OrdinalIgnoreCase))
                t.SikKullanilanStoklar.Add(new SikKullanilanStok { User_name = u.User_name, StokKodu = t.Stok(kod)!.Kodu });
            return "Tamam";
        });
    }

    /// <summary>The document with that serial and number (and state, when given).</summary>
    static Siparis? Bul(List<Siparis> tablo, string seri, string sira, string? durum) =>
        tablo.FirstOrDefault(s => Tables.Same(s.EvrakSeri, seri) && s.EvrakSira.ToString() == sira && (durum == null || Tables.Same(s.Durum, durum)));

    /// <summary>The app's SiparisModel/TeklifModel: a document's head with its totals, or one of its lines.</summary>
    static object Model(Tables t, Siparis s, SiparisSatir? l) => new
    {
        EvrakSıra = s.EvrakSira, EvrakSeri = s.EvrakSeri, Tarih = s.Tarih, CariKodu = s.CariKodu, CariAdı = t.Cari(s.CariKodu)?.Adi ?? "",
        SiparişTürü = s.Tip == "Verilen" ? "Verilen" : "Alınan",
        PlanlananMiktar = l?.Miktar ?? s.Satirlar.Sum(x => x.Miktar), TeslimMiktar = l?.TeslimMiktar ?? s.Satirlar.Sum(x => x.TeslimMiktar),
        BirimFiyat = l?.BirimFiyat ?? 0, Tutar = Math.Round(l?.Tutar ?? s.Tutar, 2),
        StokKodu = l?.StokKodu ?? "", StokAdı = l == null ? "" : t.Stok(l.StokKodu)?.Adi ?? l.StokKodu,
    };
}
