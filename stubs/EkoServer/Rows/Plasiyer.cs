// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>A sales rep's visit to a customer (ZiyaretEkleme): who saved it, when it started and ended, what was talked about.</summary>
public sealed class Ziyaret
{
    public int Id { get; set; }
    public string Kullanici { get; set; } = "";
    public string CariKodu { get; set; } = "";
    public DateTime Baslama { get; set; }
    public DateTime Bitis { get; set; }
    public string? GorusmeKonusu { get; set; }
    public string? IletisimSekli { get; set; }
    public string? Yetkili { get; set; }
    public string? Aciklama { get; set; }
}
