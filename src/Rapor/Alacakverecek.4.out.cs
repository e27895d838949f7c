/*
 * Builds the page's XAML controls, then gives the list Liste_Anagruplar a DataTemplate whose cells
 * come from SatirHucresiOlustur. The template can only be set after InitializeComponent has
 * created the list.
 */
using DranoTor.GenelClass;
using DranoTor.GenelIslemler;
using DranoTor.InstanceClass;
using DranoTor.Istatistikler.Alacaklar;
using DranoTor.Rapor.Raporlar;
using DranoTor.Rapor.Raporlar.cs_pageler.AlacakVeren;

using Rg.Plugins.Popup.Extensions;


using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Alacakverecek : ContentPage
    {
        public Alacakverecek()
        {
            InitializeComponent();
            Liste_Anagruplar.ItemTemplate = new DataTemplate(SatirHucresiOlustur);
        }
    }
}
