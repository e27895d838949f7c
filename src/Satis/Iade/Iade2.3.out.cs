using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.Iade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Iade2 : ContentPage
    {

    }
}
