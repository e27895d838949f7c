using SQLite;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Grid;
using Xamarin.Forms.Xaml;
using DranoTor.Yonetim;
using DranoTor.Ortak;
using Syncfusion.XForms.Border;
using DranoTor.YonetimciPaneli;
using DranoTor.SiparisYonetimi;
using DranoTor.Acente;
using DranoTor.StokIslemleri;

namespace DranoTor.Patron.Patron1
{
	 [XamlCompilation(XamlCompilationOptions.Compile)]
	 public partial class SatisMiktarinaGoreEnCokSatilan : ContentPage
    {
    }
}
