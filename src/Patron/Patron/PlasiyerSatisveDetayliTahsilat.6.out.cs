/*
 * Creates the PlasiyerSatisveDetayliTahsilat content page and loads its XAML-compiled layout in
 * the constructor, with no further setup at construction.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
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
