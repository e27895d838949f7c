using System.Threading.Tasks;

namespace DranoTor.QRServis
{
    /// <summary>
    /// The device's barcode/QR camera scanner, registered in DependencyService by the platform
    /// project; ScanAsync returns the text read.
    /// </summary>
    public interface IQrScanningService
    {
        Task<string> ScanAsync();
    }
}
