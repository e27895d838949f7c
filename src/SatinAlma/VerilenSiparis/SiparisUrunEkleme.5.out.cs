/*
 * The constructor loads the XAML. The tap handler opens a new HizliErisimPopUp on the
 * application's main page. The stock list's template is a DataTemplate whose LoadTemplate points
 * at a StokSablonu loader holding the list, its containers and the page.
 */
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using Syncfusion.XForms.TextInputLayout;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Core;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using Newtonsoft.Json;
using DranoTor.SatinAlma;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiparisUrunEkleme
    {
        public SiparisUrunEkleme()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            // A new popup is created on each tap and pushed on App.Current.MainPage's navigation,
            // not on this page's own navigation.
            await App.Current.MainPage.Navigation.PushPopupAsync(new HizliErisimPopUp());
        }

            var stokSablonu = new DataTemplate();
            var sablonYukleyici = new StokSablonu
            {
                parentValues = new object[] { stokSablonu, Liste_stoklar, listeIzgara, border4, form, orta, icerik, disIzgara, kaydirma, this },
                root = this
            };
            ((IDataTemplate)stokSablonu).LoadTemplate = sablonYukleyici.LoadDataTemplate;
            /// <summary>
            /// This is the same template instance passed to the loader as its first parent value,
            /// and its LoadTemplate was set just above.
            /// </summary>
            Liste_stoklar.ItemTemplate = stokSablonu;
    }
}
