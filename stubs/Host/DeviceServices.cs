// The headless stand-in for the phone's device services that the app looks up through
// DependencyService, written for DranoTor: the file saver (ISave) and the camera scanner
// (IQrScanningService).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DranoTor.QRServis;

namespace DranoTor.Host
{
    /// <summary>Saves the file under the app's local data folder, as a phone's Documents folder, and records it.</summary>
    public sealed class FileSaver : ISave
    {
        internal static readonly List<string> Saved = new List<string>();

        public Task SaveAndView(string filename, string contentType, MemoryStream stream)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Documents");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, filename);
            File.WriteAllBytes(path, stream.ToArray());
            lock (Saved) Saved.Add(path);
            Phone.Output.WriteLine("saved: " + path + " (" + contentType + ")");
            return Task.CompletedTask;
        }
    }

    /// <summary>The camera: returns the next code held up to it (Phone.Scan), or null when none is (the user cancels).</summary>
    public sealed class Scanner : IQrScanningService
    {
        internal static readonly ConcurrentQueue<string> Codes = new ConcurrentQueue<string>();

        public Task<string> ScanAsync() => Task.FromResult(Codes.TryDequeue(out var code) ? code : null);
    }
}
