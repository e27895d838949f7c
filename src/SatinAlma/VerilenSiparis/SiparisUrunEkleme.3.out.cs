using Rg.Plugins.Popup.Services;
using System;
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiparisUrunEkleme
    {
    }
}
