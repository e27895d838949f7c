/*
 * Defines the SatisFiyatinaGoreEnCokSatilan content page with XAML compilation switched on. The
 * layout is therefore compiled into the assembly at build time instead of being parsed when the
 * page opens, and markup errors surface during the build. Construction does nothing beyond loading
 * that layout: the class as declared has no fields, handlers or data loading.
 */
using System;
using System.Net.Http;
using Syncfusion.DataSource;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Core;
using Syncfusion.XForms.TextInputLayout;
using DranoTor.Sorgu;
using DranoTor.Services.INavManager;
using DranoTor.Services.Entegrasyon;
using DranoTor.ViewModel.Business1;
using DranoTor.ViewModel;
using DranoTor.NetIslemleri;
using DranoTor.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WebServis.Model;
using DranoTor.ViewModel.CustomSync;
using DranoTor.ViewModel.DynamicSync;
using DataServis.IRepo;
using Rg.Plugins.Popup.Extensions;
using DranoTor.Views.Popup;
using DataServis.Service;
using DranoTor.Views.MobilKasaPopup;
using DranoTor.Views.Popup.SatısPopupContainer.SatısPopup;
using DranoTor.Views.Popup.SatısPopupContainer;
using DranoTor.Views.PopupSatış.DisKasaPop;
using System.Net.Http.Headers;
using WebServis.ViewModel_n;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using DranoTor.Views.Patron_Menuler;
using System.Net.Http.Headers;
using DranoTor.Model;
using DranoTor.CustomSyncAll;
using WebServis.ViewModel;
using Newtonsoft.Json.Linq;
using DranoTor.Views.Sorgular.Patron.Patron1;
using DranoTor.NetIslemleri;
using DranoTor.Services.Entegrasyon;
using System.Net.NetworkInformation;
using System.Net.Http;
using WebServis.Model;
using System.Net.Http.Headers;
using Plugin.Connectivity;
using System.Runtime.InteropServices.ComTypes;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Headers;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DataServis.IRepo;
using DranoTor.Services.INavManager;
using DranoTor.NetIslemleri;
using DranoTor.Services.Entegrasyon;
using WebServis.ViewModel_n;
using Xamarin.Essentials;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfDataGrid.XForms;
using DataServis.Service;

namespace DranoTor.Patron.Patron1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatisFiyatinaGoreEnCokSatilan : ContentPage
    {
        public SatisFiyatinaGoreEnCokSatilan()
        {
            // The XAML-named element fields are assigned during this call. Any statement added to
            // the constructor that touches them has to come after it.
            InitializeComponent();
        }

    }
}
