// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using System.Globalization;
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>Warehouse slips (transfer, consumption, waste, sales slip), label printing, stock counts and adding a stock.</summary>
public static class Uretim
{
    /// <summary>StokHareket.Tip of a sales slip between warehouses (Evraktip 15).</summary>
    public const string DepoSatis = "DepoSatis";

    public static void Map(WebApplication app, Tables t)
    {
        void Get(string name, Func<HttpRequest, User, IResult> answer) =>
            app.MapGet(Api.Route(name), (HttpRequest r) => Api.WithUser(t, r, u => answer(r, u)));
        // The sales and purchase pages call the next two as well: map them only when no module has yet.
        bool Var(string name) => ((IEndpointRouteBuilder)app).DataSources.SelectMany(d => d.Endpoints).OfType<RouteEndpoint>()
            .Any(e => string.Equals(e.RoutePattern.RawText?.TrimEnd('/'), Api.Route(name), StringComparison.OrdinalIgnoreCase));
        void Paylasilan(string name, Func<HttpRequest, User, IResult> answer)
        {
            if (!Var(name)) Get(name, answer);
        }

        // The next document number of a serial and a document type (evrakTip, the app's Mikro code).
        IResult sonEvrakNo(HttpRequest r, User u)
        {
            int tip = Int(Q(r, "evrakTip")) ?? -1;
            return Api.Json(t.StokHareketleri.Where(h => Tables.Same(h.EvrakSeri, Q(r, "evraknoSeri")) && EvrakTip(h) == tip)
                .Select(h => h.EvrakSira).DefaultIfEmpty(0).Max() + 1);
        }
        Paylasilan("StokHareketleriSonEvrakNo", sonEvrakNo);
        Get("StokHareketleriSonEvrakNoSarf", sonEvrakNo);

        // A stock by code (StokPartiBarkod 0), by code and lot (1) or by barcode (2), as the app's StokDetay; null when none.
        Paylasilan("StokGetirBarkodPartiStokKodunaGore", (r, u) =>
        {
            int mod = Int(Q(r, "StokPartiBarkod")) ?? 0;
            var sb = mod != 2 && t.Stok(Q(r, "StokKodu")) is { } st ? (st, null) : t.StokBarkod(Q(r, "Barkod"));
            if (sb is not { } found) return Api.Json(null);
            var (s, b) = found;
            string? parti = mod == 1 && Q(r, "PartiKodu").Length > 0 ? Q(r, "PartiKodu") : null;
            int? lot = parti == null ? null : Int(Q(r, "LotNo"));
            Birim? Bir(int i) => i < s.Birimler.Count ? s.Birimler[i] : null;
            byte vergi = VergiKodu(s.KdvOrani);
            var secilen = Bir((b?.BirimNo ?? 1) - 1);
            return Api.Json(new
            {
                s.Kodu, s.Adi, PerakendeVergi = vergi, ToptanVergi = vergi,
                BIRIM_1_AD = Bir(0)?.Adi ?? s.Birim1, BIRIM_1_KATSAYI = Bir(0)?.Katsayi ?? 1, BIRIM_1_FIFO = s.Maliyet * (Bir(0)?.Katsayi ?? 1),
                BIRIM_1_LIFO = s.Maliyet * (Bir(0)?.Katsayi ?? 1), BIRIM_1_AO = s.Maliyet * (Bir(0)?.Katsayi ?? 1), BIRIM_1_FIYAT = s.SatisFiyati(1) * (Bir(0)?.Katsayi ?? 1),
                BIRIM_2_AD = Bir(1)?.Adi, BIRIM_2_KATSAYI = Bir(1)?.Katsayi, BIRIM_2_FIFO = s.Maliyet * Bir(1)?.Katsayi,
                BIRIM_2_LIFO = s.Maliyet * Bir(1)?.Katsayi, BIRIM_2_AO = s.Maliyet * Bir(1)?.Katsayi, BIRIM_2_FIYAT = s.SatisFiyati(1) * Bir(1)?.Katsayi,
                BIRIM_3_AD = Bir(2)?.Adi, BIRIM_3_KATSAYI = Bir(2)?.Katsayi, BIRIM_3_FIFO = s.Maliyet * Bir(2)?.Katsayi,
                BIRIM_3_LIFO = s.Maliyet * Bir(2)?.Katsayi, BIRIM_3_AO = s.Maliyet * Bir(2)?.Katsayi, BIRIM_3_FIYAT = s.SatisFiyati(1) * Bir(2)?.Katsayi,
                KalanMiktar = t.StokMiktar(s.Kodu, partiKodu: parti, lotNo: lot, beden: b?.Beden, renk: b?.Renk),
                SecilenBirim = ((b?.BirimNo ?? 1)).ToString(), SecilenBirimAdi = secilen?.Adi, SecilenBirimFiyati = s.SatisFiyati(1) * (secilen?.Katsayi ?? 1),
                PartiDetayTakibiVar = t.Partiler.Any(p => Tables.Same(p.StokKodu, s.Kodu)),
                Barkodu = b?.Kodu ?? s.Barkodlar.FirstOrDefault()?.Kodu, PartiKodu = parti, LotNo = lot?.ToString(),
            });
        });

        // One line of a warehouse slip: a transfer (Evraktip 2), a sales slip between warehouses (15), or a consumption (0, Cins 5)
        // or waste (0, Cins 4) out of a warehouse. Miktar is in the unit Birim; the movement holds it in the base unit.
        Get("StokHareketEkle", (r, u) =>
        {
            int evrakTip = Int(Q(r, "Evraktip")) ?? -1, cins = Int(Q(r, "Cins")) ?? -1;
            string? tip = evrakTip switch { 2 => HareketTip.Transfer, 15 => DepoSatis, 0 when cins == 5 => HareketTip.Sarf, 0 when cins == 4 => HareketTip.Fire, _ => null };
            var s = t.Stok(Q(r, "StokKod"));
            double? miktar = Sayi(Q(r, "Miktar"));
            DateTime? tarih = Tables.Tarih(Q(r, "Tarih"));
            if (tip == null || s == null || miktar is not > 0 || tarih == null) return Results.BadRequest();
            int? giris = Int(Q(r, "GirisDepoNo")), cikis = Int(Q(r, "CikisDepoNo"));
            bool disari = tip == HareketTip.Sarf || tip == HareketTip.Fire;
            if (cikis is not > 0 || t.Depo(cikis.Value) == null || (!disari && (giris is not > 0 || t.Depo(giris.Value) == null))) return Results.BadRequest();
            double katsayi = s.Birimler.FirstOrDefault(b => Tables.Same(b.Adi, Q(r, "Birim")))?.Katsayi ?? 1;
            double fiyat = tip == DepoSatis ? s.SatisFiyati(1) : s.Maliyet, adet = miktar.Value * katsayi;
            string parti = Q(r, "PartiKodu"), masraf = Q(r, "MasrafKodu");
            var h = new StokHareket
            {
                Id = t.NextStokHareketId(), Tarih = tarih.Value, EvrakSeri = Q(r, "EvrakNoSeri"), EvrakSira = Int(Q(r, "EvrakNoSira")) ?? 0, Tip = tip,
                StokKodu = s.Kodu, GirisDepo = disari ? null : giris, CikisDepo = cikis, Miktar = adet, BirimFiyat = fiyat, Tutar = adet * fiyat,
                Kdv = tip == DepoSatis ? adet * fiyat * s.KdvOrani / 100 : 0, CariKodu = Nul(Q(r, "CariKodu")), PersonelKodu = Nul(Q(r, "PlasiyerKodu")),
                PartiKodu = Nul(parti), LotNo = parti.Length > 0 ? Int(Q(r, "LotNo")) : null, Faturali = false, SorumlulukMerkezi = Nul(Q(r, "SrmMerkezi")),
                Aciklama = Nul(string.Join(" ", new[] { Q(r, "BelgeNo"), masraf.Length > 0 ? "Masraf " + masraf : "" }.Where(x => x.Length > 0))),
            };
            t.StokHareketleri.Add(h);
            return Api.Json(h.Id);
        });

        // Prints labels: records Adet labels of a barcode; Sira -1 starts a new print batch, the next lines join it.
        Get("EtiketYazdir", (r, u) =>
        {
            var sb = t.StokBarkod(Q(r, "Barkod"));
            int adet = Int(Q(r, "Adet")) ?? 0;
            if (sb is not { } found || !Tables.Same(found.Stok.Kodu, Q(r, "StokKodu")) || adet <= 0) return Results.BadRequest();
            int parti = t.EtiketBaskilari.Select(e => e.Parti).DefaultIfEmpty(0).Max() + (Q(r, "Sira") == "-1" ? 1 : 0);
            t.EtiketBaskilari.Add(new EtiketBaski
            {
                Id = t.EtiketBaskilari.Select(e => e.Id).DefaultIfEmpty(0).Max() + 1, Parti = Math.Max(parti, 1), Tarih = DateTime.Now,
                StokKodu = found.Stok.Kodu, Barkod = Q(r, "Barkod"), Adet = adet, Kullanici = u.User_name,
            });
            return Api.Json("OK");
        });

        // The counts of a warehouse (none or 0: all) whose date lies in tarih1..tarih2, oldest first.
        Get("SayimlariGetir", (r, u) =>
        {
            int depo = Int(Q(r, "depoID")) ?? 0;
            return Api.Json(t.Sayimlar.Where(s => (depo == 0 || s.DepoNo == depo) && Tables.InAralik(s.Tarih, Q(r, "tarih1"), Q(r, "tarih2")))
                .GroupBy(s => (s.Seri, s.EvrakNo, s.DepoNo)).Select(g => g.First()).OrderBy(s => s.Tarih).ThenBy(s => s.EvrakNo)
                .Select(s => SayimaDevam(t, s)).ToList());
        });

        // The lines of one count, in the order they were counted.
        Get("SayimDetaylariGetir", (r, u) =>
        {
            int no = Int(Q(r, "sym_evrakno")) ?? -1, depo = Int(Q(r, "sym_depono")) ?? 0;
            return Api.Json(t.Sayimlar.Where(s => s.EvrakNo == no && (depo == 0 || s.DepoNo == depo)).Select(s => new
            {
                guid = s.Guid, Adi = t.Stok(s.StokKodu)?.Adi, Kodu = s.StokKodu, s.Barkodu, s.Miktar,
                Birim = t.Stok(s.StokKodu) is { } st && s.BirimPntr >= 1 && s.BirimPntr <= st.Birimler.Count ? st.Birimler[s.BirimPntr - 1].Adi : t.Stok(s.StokKodu)?.Birim1,
            }).ToList());
        });

        // Adds a line to a count; without sym_evrakno it starts a new count. Answers the count (its header).
        Get("SayimEkle", (r, u) =>
        {
            var s = t.Stok(Q(r, "sym_Stokkodu"));
            double? miktar = Sayi(Q(r, "Miktar"));
            int? no = Int(Q(r, "sym_evrakno"));
            var ilk = no == null ? null : t.Sayimlar.FirstOrDefault(x => x.EvrakNo == no);
            int depo = ilk?.DepoNo ?? Int(Q(r, "sym_depono")) ?? 0;
            DateTime? tarih = ilk?.Tarih ?? Tables.Tarih(Q(r, "Tarih"));
            if (s == null || miktar is not >= 0 || t.Depo(depo) == null || tarih == null) return Results.BadRequest();
            string parti = Q(r, "PartiKodu");
            var satir = new SayimSatiri
            {
                Guid = System.Guid.NewGuid().ToString(), Seri = ilk?.Seri ?? u.User_name.ToUpperInvariant(),
                EvrakNo = no ?? t.Sayimlar.Select(x => x.EvrakNo).DefaultIfEmpty(0).Max() + 1, DepoNo = depo, Tarih = tarih.Value,
                StokKodu = s.Kodu, Miktar = miktar.Value, BirimPntr = Math.Clamp(Int(Q(r, "BirimPntr")) ?? 1, 1, Math.Max(1, s.Birimler.Count)),
                PartiKodu = Nul(parti), LotNo = parti.Length > 0 ? Int(Q(r, "LotNo")) : null, Barkodu = Nul(Q(r, "Barkodu")), Kullanici = u.User_name,
            };
            t.Sayimlar.Add(satir);
            return Api.Json(SayimaDevam(t, satir));
        });

        // Deletes a line of a count.
        Get("SayimSil", (r, u) => Api.Json(t.Sayimlar.RemoveAll(s => s.Guid == Q(r, "guid")) > 0 ? "Silindi" : "Bulunamadı"));

        // Adds a stock with one unit, one barcode and its sale price; a code or barcode already in use is refused (409).
        Get("StokEklemePro", (r, u) =>
        {
            string kodu = Q(r, "StokKodu"), barkod = Q(r, "Barkodu"), adi = Q(r, "StokAdi");
            if (kodu.Length == 0 || adi.Length == 0) return Results.BadRequest();
            if (t.Stok(kodu) != null || (barkod.Length > 0 && t.StokBarkod(barkod) != null)) return Results.Conflict();
            t.Stoklar.Add(new Stok
            {
                Kodu = kodu, Adi = adi, Birimler = [new Birim { Adi = Q(r, "birimAdi").Length > 0 ? Q(r, "birimAdi") : "ADET", Katsayi = 1 }],
                Barkodlar = barkod.Length > 0 ? [new Barkod { Kodu = barkod }] : [], SatisFiyatlari = [Sayi(Q(r, "fiyat")) ?? 0],
                KdvOrani = (Int(Q(r, "Vergi")) ?? 1) switch { 2 => 1, 3 => 8, 4 => 18, _ => 0 },
            });
            return Api.Json("OK");
        });
    }

    /// <summary>The app's SayimaDevam (a count's header) of a count line.</summary>
    static Sayim SayimaDevam(Tables t, SayimSatiri s) => new Sayim(s.Tarih.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture), t.Depo(s.DepoNo)?.Adi ?? "", s.Seri, s.EvrakNo.ToString(), s.DepoNo.ToString());

    sealed record Sayim(string Tarih, string DepoAdi, string Seri, string EvrakNo, string DepoNo);

    /// <summary>The app's (Mikro) document type code of a stock movement (15: a sales slip between warehouses).</summary>
    static int EvrakTip(StokHareket h) => h.Tip == DepoSatis ? 15 : h.EvrakTipKodu;

    /// <summary>The VAT code the app sends and shows (1 none, 2 1 %, 3 8 %, 4 18 %).</summary>
    static byte VergiKodu(int oran) => oran switch { 0 => 1, 1 => 2, 8 => 3, _ => 4 };

    static string Q(HttpRequest r, string name) => r.Query[name].ToString().Trim();
    static string? Nul(string s) => s.Length == 0 ? null : s;
    static int? Int(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : null;
    /// <summary>A number as the app sends it: decimal comma (tr-TR) or point.</summary>
    static double? Sayi(string s) => double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;
}
