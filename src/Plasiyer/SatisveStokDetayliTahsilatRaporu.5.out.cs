/*
 * Loads this page's XAML layout into the instance when the parameterless constructor runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DranoTor.Plasiyer {
    [XamlFilePath("Plasiyer\\SatisveStokDetayliTahsilatRaporu.xaml")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisveStokDetayliTahsilatRaporu : global::Xamarin.Forms.ContentPage {
        public SatisveStokDetayliTahsilatRaporu() {
            try {
                // Any load error is written to the trace log with the XAML path, then rethrown
                // with the original stack so the page is never left half-built.
                global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SatisveStokDetayliTahsilatRaporu));
            }
            catch (global::System.Exception ex) {
                global::System.Diagnostics.Trace.TraceError("Unhandled exception loading Plasiyer\\SatisveStokDetayliTahsilatRaporu.xaml: "+ex.ToString());
                throw;
            }
        }

    }
}
