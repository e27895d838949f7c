// Stand-in for the company's web API server (api/EkoYeni), written for this project.
// Usage: dotnet run --project stubs/EkoServer -- [port]   (port defaults to 5000; stops on Ctrl+C or SIGTERM)
using System.Runtime.InteropServices;

namespace EkoServer;

internal static class Program
{
    private static async Task<int> Main(string[] args)
    {
        int port = 5000;
        if (args.Length > 0 && !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine($"usage: EkoServer [port]   (got '{args[0]}')");
            return 2;
        }
        var stop = new TaskCompletionSource();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.TrySetResult(); };
        using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.TrySetResult(); });

        await using var server = await Server.StartAsync(port);
        Console.WriteLine($"EkoServer listening on http://127.0.0.1:{server.Port} ({server.Tables.Users.Count} users)");
        await stop.Task;
        Console.WriteLine("EkoServer stopping");
        return 0;
    }
}
