// Stand-in for the company's web API server (api/EkoYeni), written for this project.
using System.Text.Json;
using System.Text.Json.Serialization;
using EkoServer.Rows;

namespace EkoServer;

/// <summary>
/// The server's in-memory tables, one list per table, loaded from the seed file (a JSON object with one
/// array per table, named as the properties here). Endpoints read and write them through <see cref="Read"/>
/// and <see cref="Write"/>, which hold <see cref="Gate"/>; a test may read them once its request has been answered.
/// </summary>
public sealed class Tables
{
    /// <summary>Held by every read and write of the endpoints (reentrant).</summary>
    [JsonIgnore]
    public Lock Gate { get; } = new();

    public List<User> Users { get; set; } = [];

    public T Read<T>(Func<T> read)
    {
        lock (Gate) return read();
    }

    public T Write<T>(Func<T> write)
    {
        lock (Gate) return write();
    }

    public static Tables Load(string path)
    {
        var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        Server.ConfigureJson(options);
        using var stream = File.OpenRead(path);
        return JsonSerializer.Deserialize<Tables>(stream, options) ?? throw new InvalidDataException($"{path}: no tables");
    }
}
