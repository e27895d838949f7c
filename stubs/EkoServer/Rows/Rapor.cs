// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>How much of a stock (base unit) a warehouse holds at most (the warehouse-position report).</summary>
public sealed class DepoKapasite
{
    public int DepoNo { get; set; }
    public string StokKodu { get; set; } = "";
    public double Kapasite { get; set; }
}
