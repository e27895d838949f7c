// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>A line of a stock count (sayım): one stock counted in a warehouse; EvrakNo groups the lines of one count.
/// Miktar is in the unit BirimPntr (1-based) of the stock.</summary>
public sealed class SayimSatiri
{
    public string Guid { get; set; } = "";
    public string Seri { get; set; } = "";
    public int EvrakNo { get; set; }
    public int DepoNo { get; set; }
    public DateTime Tarih { get; set; }
    public string StokKodu { get; set; } = "";
    public double Miktar { get; set; }
    public int BirimPntr { get; set; } = 1;
    public string? PartiKodu { get; set; }
    public int? LotNo { get; set; }
    public string? Barkodu { get; set; }
    public string? Kullanici { get; set; }
}

/// <summary>A label print job line (EtiketYazdir): Adet labels of a stock's barcode; Parti numbers the print batch.</summary>
public sealed class EtiketBaski
{
    public int Id { get; set; }
    public int Parti { get; set; }
    public DateTime Tarih { get; set; }
    public string StokKodu { get; set; } = "";
    public string Barkod { get; set; } = "";
    public int Adet { get; set; }
    public string? Kullanici { get; set; }
}
