using System.IO;
using System.Threading.Tasks;

namespace DranoTor
{
    /// <summary>
    /// The device's file service, registered in DependencyService by the platform project: saves
    /// the stream under the file name and opens it in a viewer for the content type.
    /// </summary>
    public interface ISave
    {
        Task SaveAndView(string filename, string contentType, MemoryStream stream);
    }
}
