// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>A stock on a user's favourites list (sık kullanılan stoklar).</summary>
public sealed class SikKullanilanStok
{
    public string User_name { get; set; } = "";
    public string StokKodu { get; set; } = "";
}

/// <summary>A mail the server sent: an approved order or offer, to the manager's address the app passed.</summary>
public sealed class Mail
{
    public DateTime Tarih { get; set; }
    public string Kime { get; set; } = "";
    public string Konu { get; set; } = "";
    /// <summary>The order/offer it is about: "Siparis" or "Teklif", then serial and number.</summary>
    public string Evrak { get; set; } = "";
    public string Gonderen { get; set; } = "";
}
