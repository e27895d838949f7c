// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using EkoServer.Rows;

namespace EkoServer.Endpoints;

/// <summary>Routes and the login check that every endpoint shares. Each module of endpoints is one file with a static Map.</summary>
public static class Api
{
    public static void MapAll(WebApplication app, Tables t)
    {
        Core.Map(app, t);
        Ortak.Map(app, t);
        Patron.Map(app, t);
        Plasiyer.Map(app, t);
        Durum.Map(app, t);
        Rapor.Map(app, t);
        Satis.Map(app, t);
        Uretim.Map(app, t);
        SatinAlma.Map(app, t);
    }

    /// <summary>The route of an endpoint: /api/{controller}/{name}. Routing ignores case and a trailing slash.</summary>
    public static string Route(string name, string controller = "EkoYeni") => $"/api/{controller}/{name}";

    /// <summary>A JSON answer; null is written as the body null (Results.Json would leave the body empty).</summary>
    public static IResult Json(object? value) =>
        value is null ? Results.Text("null", "application/json; charset=utf-8") : Results.Json(value);

    /// <summary>The user whose name (any case) and password (exact) the query's user and sifre carry, or null.</summary>
    public static User? Login(Tables t, HttpRequest request)
    {
        string user = request.Query["user"].ToString().Trim(), sifre = request.Query["sifre"].ToString();
        return t.Read(() => t.Users.FirstOrDefault(u => string.Equals(u.User_name, user, StringComparison.OrdinalIgnoreCase) && u.Sifre == sifre));
    }

    /// <summary>Runs <paramref name="answer"/> for the logged-in user, under the tables' lock; a wrong user or password gets 401.</summary>
    public static IResult WithUser(Tables t, HttpRequest request, Func<User, IResult> answer) =>
        t.Write(() => Login(t, request) is { } user ? answer(user) : Results.Unauthorized());
}
