using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Satis.PlansizSatis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlansizSatis2 : ContentPage
    {
    }
}
