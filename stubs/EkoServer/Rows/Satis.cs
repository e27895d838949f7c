// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>The e-dispatch (e-irsaliye) record of a dispatch note: EvrakTip 1 out (sale), 13 in (return, purchase).</summary>
public sealed class EIrsaliye
{
    public string Guid { get; set; } = "";
    public int EvrakTip { get; set; }
    public string EvrakSeri { get; set; } = "";
    public int EvrakSira { get; set; }
    public DateTime Tarih { get; set; }
}
