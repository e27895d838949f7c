// Stand-in for the company's web API server (api/EkoYeni), written for this project.
namespace EkoServer.Rows;

/// <summary>A row of the Users table: login, the company database it works on, its page rights and quick-access pages.</summary>
public sealed class User
{
    public int Id { get; set; }
    public int? User_no { get; set; }
    public string User_name { get; set; } = "";
    public string? User_LongName { get; set; }
    public string Sifre { get; set; } = "";
    public string? SeriNo { get; set; }
    /// <summary>The code of the device session; the app logs out when it differs from the one it stored at login.</summary>
    public string? OnlineKod { get; set; }
    public short? KullaniciTipi { get; set; }
    /// <summary>The Personel.Kodu of the sales rep this user is, or null.</summary>
    public string? PersonelKodu { get; set; }
    /// <summary>The warehouse the user works from (Depo.No).</summary>
    public int DepoNo { get; set; } = 1;
    public string? Ip { get; set; }
    public string? Port { get; set; }
    public string? DatabaseAdi { get; set; }
    public string? IpMikro { get; set; }
    public string? PortMikro { get; set; }
    public string? DatabaseAdiMikro { get; set; }
    /// <summary>Page rights: a SAYFALAR page key each, granted or not.</summary>
    public List<PageRight> KullaniciYetkiListesi { get; set; } = [];
    /// <summary>Quick-access page keys, in the order they were added.</summary>
    public List<string> HizliErisimListesi { get; set; } = [];
}

/// <summary>A page right: SAYFALAR is the page key (a name of the app's SAYFALAR enum).</summary>
public sealed class PageRight
{
    public string SAYFALAR { get; set; } = "";
    public bool YetkiVar { get; set; }
}
