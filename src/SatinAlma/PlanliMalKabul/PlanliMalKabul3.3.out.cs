/*
 * The constructor loads the XAML. The list's item template comes from a StokSatiriSablonu loader
 * that holds a DataTemplate, Liste_stoklar, the layout elements around it and the page as parent
 * values, with the page as root. Each list row is then created by the loader's LoadDataTemplate.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliMalKabul3
    {
        public PlanliMalKabul3()
        {
            InitializeComponent();
        }

            /// <summary>
            /// This template is handed to the loader as its first parent value. The template
            /// assigned to the list is a separate one.
            /// </summary>
            var stokSablonu = new DataTemplate();
            var stokSablonYukleyici = new StokSatiriSablonu
            {
                parentValues = new object[] { stokSablonu, Liste_stoklar, listeGrid, border6, anaGrid, ortaAlan, icerik, sayfaGrid, kaydirma, this },
                root = this
            };
            /// <summary>
            /// LoadDataTemplate serves as the factory, so it runs once for each row the list
            /// creates.
            /// </summary>
            Liste_stoklar.ItemTemplate = new DataTemplate(stokSablonYukleyici.LoadDataTemplate);
    }
}
