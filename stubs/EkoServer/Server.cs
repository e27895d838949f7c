// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace EkoServer;

/// <summary>The server: in-memory tables loaded from the seed file, the endpoints over them, on 127.0.0.1.</summary>
public sealed class Server : IAsyncDisposable
{
    private readonly WebApplication app;

    private Server(WebApplication app, Tables tables, int port)
    {
        this.app = app;
        Tables = tables;
        Port = port;
    }

    /// <summary>The port it listens on (the one bound when 0 was asked).</summary>
    public int Port { get; }

    /// <summary>The in-memory tables: what the endpoints read and write.</summary>
    public Tables Tables { get; }

    /// <summary>JSON as the app expects it: property names exactly as declared, text unescaped.</summary>
    internal static void ConfigureJson(JsonSerializerOptions o)
    {
        o.PropertyNamingPolicy = null;
        o.DictionaryKeyPolicy = null;
        o.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
    }

    /// <summary>Loads the tables from <paramref name="seedPath"/> (default: seed.json beside this assembly) and listens on http://127.0.0.1:<paramref name="port"/>; port 0 takes a free one.</summary>
    public static async Task<Server> StartAsync(int port, string? seedPath = null)
    {
        string baseDir = Path.GetDirectoryName(typeof(Server).Assembly.Location) is { Length: > 0 } d ? d : AppContext.BaseDirectory;
        var tables = Tables.Load(seedPath ?? Path.Combine(baseDir, "seed.json"));

        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
        {
            Args = [],
            ApplicationName = typeof(Server).Assembly.GetName().Name,
            ContentRootPath = baseDir,
        });
        builder.Logging.ClearProviders().AddSimpleConsole().SetMinimumLevel(LogLevel.Warning);
        builder.Services.AddSingleton<IHostLifetime, QuietLifetime>(); // the caller (Program or a test) decides when to stop
        builder.Services.ConfigureHttpJsonOptions(o => ConfigureJson(o.SerializerOptions));
        builder.Services.AddSingleton(tables);
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");

        var app = builder.Build();
        Endpoints.Api.MapAll(app, tables);
        await app.StartAsync();
        int bound = new Uri(app.Urls.First()).Port;
        return new Server(app, tables, bound);
    }

    public async ValueTask DisposeAsync()
    {
        await app.StopAsync();
        await app.DisposeAsync();
    }

    /// <summary>No console or signal handling inside the host: whoever started the server stops it.</summary>
    private sealed class QuietLifetime : IHostLifetime
    {
        public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
