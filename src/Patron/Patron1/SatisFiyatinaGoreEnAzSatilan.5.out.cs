/*
 * Builds the SatisFiyatinaGoreEnAzSatilan page and sets the HizliErisim image from an embedded
 * resource in this type's assembly. This runs after InitializeComponent, which creates
 * HizliErisim.
 */
using System.Reflection;
using DranoTor.Models;
using DranoTor.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Rg.Plugins.Popup.Services;
using Acr.UserDialogs;

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisFiyatinaGoreEnAzSatilan : ContentPage
    {

        public SatisFiyatinaGoreEnAzSatilan()
        {
            InitializeComponent();

            HizliErisim.Source = ImageSource.FromResource($"dranotor.student.hizli.png", typeof(SatisFiyatinaGoreEnAzSatilan).GetTypeInfo().Assembly);
        }
    }
}
