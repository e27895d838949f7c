/*
 * Builds the PlasiyerSatisveDetayliTahsilat page by loading its compiled XAML layout. That load
 * creates the named elements; nothing else happens during construction.
 */
using DranoTor.Patron.PatronClass;
using DranoTor.Patron.SqLite;
using DranoTor.Patron.UserDialog_AletayGenel;
using Rg.Plugins.Popup.Extensions;
using System.Net.Http;
using System.Net.Mail;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Patron.Patron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlasiyerSatisveDetayliTahsilat : ContentPage
    {
        public PlasiyerSatisveDetayliTahsilat()
        {
            InitializeComponent();
        }
    }
}
