// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>A sales rep's premium: Oran percent of the rep's net sales.</summary>
public sealed class PrimOrani
{
    public string PersonelKodu { get; set; } = "";
    public double Oran { get; set; }
}

/// <summary>An exchange rate (TL per one unit of DovizCinsi) from Tarih on; the Patron reports' alternative currency is DovizCinsi 1.</summary>
public sealed class DovizKuru
{
    public DateTime Tarih { get; set; }
    public byte DovizCinsi { get; set; }
    public double Kur { get; set; }
}
