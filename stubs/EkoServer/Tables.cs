// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using System.Text.Json;
using System.Text.Json.Serialization;
using EkoServer.Rows;

namespace EkoServer;

/// <summary>
/// The server's in-memory tables, one list per table, loaded from the seed file (a JSON object with one
/// array per table, named as the properties here). Endpoints read and write them through <see cref="Read"/>
/// and <see cref="Write"/>, which hold <see cref="Gate"/>; a test may read them once its request has been answered.
/// </summary>
public sealed class Tables
{
    /// <summary>Held by every read and write of the endpoints (reentrant).</summary>
    [JsonIgnore]
    public Lock Gate { get; } = new();

    public List<User> Users { get; set; } = [];

    // customers and their lookups
    public List<Cari> Cariler { get; set; } = [];
    public List<Kod> Bolgeler { get; set; } = [];
    public List<Kod> CariGruplari { get; set; } = [];
    public List<Personel> Personeller { get; set; } = [];
    public List<OdemePlani> OdemePlanlari { get; set; } = [];
    public List<Kod> Ulkeler { get; set; } = [];
    public List<Kod> Iller { get; set; } = [];
    /// <summary>Districts; UstKodu is the city's Kodu.</summary>
    public List<Kod> Ilceler { get; set; } = [];
    public List<Kod> VergiDaireleri { get; set; } = [];

    // stocks and warehouses
    public List<Stok> Stoklar { get; set; } = [];
    public List<Kod> AnaGruplar { get; set; } = [];
    /// <summary>Sub groups; UstKodu is the main group's Kodu.</summary>
    public List<Kod> AltGruplar { get; set; } = [];
    public List<Parti> Partiler { get; set; } = [];
    public List<Depo> Depolar { get; set; } = [];

    // movements and documents
    public List<StokHareket> StokHareketleri { get; set; } = [];
    public List<CariHareket> CariHareketleri { get; set; } = [];
    public List<Siparis> Siparisler { get; set; } = [];
    public List<Siparis> Teklifler { get; set; } = [];

    // finance and other lookups
    /// <summary>Cash boxes; DovizCinsi is their currency.</summary>
    public List<Kod> Kasalar { get; set; } = [];
    public List<Kod> Bankalar { get; set; } = [];
    public List<Kod> SorumlulukMerkezleri { get; set; } = [];
    public List<Kod> Masraflar { get; set; } = [];

    // ---- shared helpers (call them under the gate, e.g. inside Api.WithUser) ----

    public Cari? Cari(string? kodu) => Cariler.FirstOrDefault(c => Same(c.Kodu, kodu));
    public Stok? Stok(string? kodu) => Stoklar.FirstOrDefault(s => Same(s.Kodu, kodu));
    public Personel? Personel(string? kodu) => Personeller.FirstOrDefault(p => Same(p.Kodu, kodu));
    public Depo? Depo(int no) => Depolar.FirstOrDefault(d => d.No == no);
    public OdemePlani? OdemePlani(int no) => OdemePlanlari.FirstOrDefault(o => o.No == no);

    /// <summary>The stock and barcode row a barcode (or, failing that, a stock code) names.</summary>
    public (Stok Stok, Barkod? Barkod)? StokBarkod(string? kod)
    {
        kod = kod?.Trim();
        if (string.IsNullOrEmpty(kod)) return null;
        foreach (var s in Stoklar)
            if (s.Barkodlar.FirstOrDefault(b => b.Kodu == kod) is { } b) return (s, b);
        return Stok(kod) is { } st ? (st, null) : null;
    }

    /// <summary>Quantity (base unit) of a stock in a warehouse (null: all warehouses) up to and including <paramref name="until"/>'s day;
    /// optionally of one lot, size or colour only.</summary>
    public double StokMiktar(string stokKodu, int? depoNo = null, DateTime? until = null, string? partiKodu = null, int? lotNo = null, string? beden = null, string? renk = null)
    {
        double q = 0;
        foreach (var h in StokHareketleri)
        {
            if (!Same(h.StokKodu, stokKodu) || (until is { } u && h.Tarih.Date > u.Date)) continue;
            if (partiKodu != null && !Same(h.PartiKodu, partiKodu)) continue;
            if (lotNo != null && h.LotNo != lotNo) continue;
            if (beden != null && !Same(h.Beden, beden)) continue;
            if (renk != null && !Same(h.Renk, renk)) continue;
            if (h.GirisDepo is { } g && (depoNo == null || g == depoNo)) q += h.Miktar;
            if (h.CikisDepo is { } c && (depoNo == null || c == depoNo)) q -= h.Miktar;
        }
        return q;
    }

    /// <summary>What the customer owes (Borc − Alacak) in one currency (0 TL, 1 USD, 2 EUR), up to <paramref name="until"/>'s day.</summary>
    public double CariBakiye(string cariKodu, byte dovizCinsi = 0, DateTime? until = null) =>
        CariHareketleri.Where(h => Same(h.CariKodu, cariKodu) && h.DovizCinsi == dovizCinsi && (until == null || h.Tarih.Date <= until.Value.Date))
            .Sum(h => h.Borc - h.Alacak);

    /// <summary>The customer's balance per currency that it has movements in.</summary>
    public Dictionary<byte, double> CariBakiyeler(string cariKodu) =>
        CariHareketleri.Where(h => Same(h.CariKodu, cariKodu)).GroupBy(h => h.DovizCinsi).ToDictionary(g => g.Key, g => g.Sum(h => h.Borc - h.Alacak));

    /// <summary>The next document number (EvrakSira) for a serial and movement type: 1 + the largest used in the stock and customer
    /// movements (and orders/offers when the type is "Alinan"/"Verilen"/"Teklif"). An empty <paramref name="tip"/> matches every type.</summary>
    public int SonrakiEvrakSira(string? seri, string? tip)
    {
        seri ??= ""; tip ??= "";
        bool Match(string s, string t) => Same(s, seri) && (tip.Length == 0 || Same(t, tip));
        var used = StokHareketleri.Where(h => Match(h.EvrakSeri, h.Tip)).Select(h => h.EvrakSira)
            .Concat(CariHareketleri.Where(h => Match(h.EvrakSeri, h.Tip)).Select(h => h.EvrakSira))
            .Concat(Siparisler.Where(s => Match(s.EvrakSeri, s.Tip)).Select(s => s.EvrakSira))
            .Concat(Teklifler.Where(s => Same(s.EvrakSeri, seri) && (tip.Length == 0 || Same(tip, "Teklif") || Same(s.Tip, tip))).Select(s => s.EvrakSira));
        return used.DefaultIfEmpty(0).Max() + 1;
    }

    /// <summary>Next Id for a new stock/customer movement.</summary>
    public int NextStokHareketId() => StokHareketleri.Select(h => h.Id).DefaultIfEmpty(0).Max() + 1;
    public int NextCariHareketId() => CariHareketleri.Select(h => h.Id).DefaultIfEmpty(0).Max() + 1;

    /// <summary>Case-insensitive equality of codes, null and blank alike.</summary>
    public static bool Same(string? a, string? b) => string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>Case-insensitive "contains" for search boxes; an empty needle matches everything.</summary>
    public static bool Has(string? hay, string? needle) =>
        string.IsNullOrWhiteSpace(needle) || (hay ?? "").Contains(needle.Trim(), StringComparison.OrdinalIgnoreCase);

    private static readonly string[] DateFormats =
    [
        "yyyy-MM-dd", "yyyy-M-d", "dd-MM-yyyy", "d-M-yyyy", "dd.MM.yyyy", "d.M.yyyy", "dd/MM/yyyy", "d/M/yyyy", "MM/dd/yyyy", "M/d/yyyy",
        "yyyyMMdd", "yyyy/MM/dd", "yyyy.MM.dd", "dd MM yyyy",
    ];

    /// <summary>Parses a date as the app sends it: yyyy-MM-dd, dd-MM-yyyy, dd.MM.yyyy, dd/MM/yyyy, MM/dd/yyyy (when the day-first
    /// reading is impossible), with or without a time part (HH:mm[:ss], "00:00:00", AM/PM), or an ISO date-time. Day-first wins when both read.</summary>
    public static DateTime? Tarih(string? text)
    {
        if (string.IsNullOrWhiteSpace(text)) return null;
        string s = Uri.UnescapeDataString(text.Trim().Replace('+', ' '));
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        var st = System.Globalization.DateTimeStyles.AllowWhiteSpaces;
        string date = s.Split([' ', 'T'], 2)[0];
        if (DateTime.TryParseExact(date, DateFormats, inv, st, out var d)) return d.Date;
        if (DateTime.TryParse(s, inv, st, out d)) return d.Date;
        return null;
    }

    /// <summary>The date range [from, to] (whole days) of two app-sent dates; a missing bound is open.</summary>
    public static (DateTime From, DateTime To) Aralik(string? tarih1, string? tarih2) =>
        (Tarih(tarih1) ?? DateTime.MinValue, (Tarih(tarih2) ?? DateTime.MaxValue.Date));

    /// <summary>Whether <paramref name="t"/>'s day lies in the range of two app-sent dates (lenient; missing bounds are open).</summary>
    public static bool InAralik(DateTime t, string? tarih1, string? tarih2)
    {
        var (from, to) = Aralik(tarih1, tarih2);
        return t.Date >= from.Date && t.Date <= to.Date;
    }

    /// <summary>Money as the app shows it: two decimals, invariant.</summary>
    public static string Para(double v) => v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>A quantity: no decimals when whole.</summary>
    public static string Sayi(double v) => v.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);

    public T Read<T>(Func<T> read)
    {
        lock (Gate) return read();
    }

    public T Write<T>(Func<T> write)
    {
        lock (Gate) return write();
    }

    public static Tables Load(string path)
    {
        var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        Server.ConfigureJson(options);
        using var stream = File.OpenRead(path);
        return JsonSerializer.Deserialize<Tables>(stream, options) ?? throw new InvalidDataException($"{path}: no tables");
    }
}
