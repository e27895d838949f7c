// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>Login (YetkiKisimVeritabani3) and the quick-access list (HizliErisimEkleKaldir).</summary>
public static class Core
{
    public static void Map(WebApplication app, Tables t)
    {
        // The user's model with its page rights; an unknown user or a wrong password gets the body null.
        IResult login(HttpRequest r) => Api.Json(t.Read(() => Api.Login(t, r) is { } u ? KullaniciModel.Of(u) : null));
        app.MapGet(Api.Route("YetkiKisimVeritabani3"), login);
        app.MapGet(Api.Route("YetkiKisimVeritabani3", "PrileTo"), login);

        // Toggles _SAYFALAR in the user's quick-access list (an empty key only reads); answers the list.
        app.MapGet(Api.Route("HizliErisimEkleKaldir"), (HttpRequest r) => Api.WithUser(t, r, u =>
        {
            string key = r.Query["_SAYFALAR"].ToString().Trim();
            if (key.Length > 0 && !u.HizliErisimListesi.Remove(key))
                u.HizliErisimListesi.Add(key);
            return Api.Json(u.HizliErisimListesi.ToList());
        }));
    }

    /// <summary>The app's KullaniciModel.</summary>
    public sealed record KullaniciModel(
        int Id, int? User_no, string User_name, string? User_LongName, string Sifre, string? SeriNo, string? OnlineKod,
        short? KullaniciTipi, string? Ip, string? Port, string? DatabaseAdi, string? IpMikro, string? PortMikro, string? DatabaseAdiMikro,
        List<KullaniciYetki> KullaniciYetkiListesi)
    {
        public static KullaniciModel Of(User u) => new(
            u.Id, u.User_no, u.User_name, u.User_LongName, u.Sifre, u.SeriNo, u.OnlineKod,
            u.KullaniciTipi, u.Ip, u.Port, u.DatabaseAdi, u.IpMikro, u.PortMikro, u.DatabaseAdiMikro,
            u.KullaniciYetkiListesi.Select(y => new KullaniciYetki(y.SAYFALAR, y.YetkiVar)).ToList());
    }

    /// <summary>The app's KullaniciYetki.</summary>
    public sealed record KullaniciYetki(string SAYFALAR, bool YetkiVar);
}
