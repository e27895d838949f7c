/*
 * Code-behind for a content page whose constructor only loads its compiled XAML layout and adds no
 * behaviour of its own.
 */
using System;
using Syncfusion.Data.Extensions;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Plasiyer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisveDetaylıTahsilatRaporu : ContentPage
    {
        public SatisveDetaylıTahsilatRaporu()
        {
            InitializeComponent();
        }

    }
}
