/*
 * Sets up the app: registers the Syncfusion license, shows MainPage, and exposes one shared
 * SorguDB that is opened on demand from Dora.db3 in local app data.
 */
using DranoTor.SQLitee;
using Syncfusion.Licensing;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace DranoTor
{
    public partial class App : Application
    {
        public static string sayfa_adi = "Tapped";
        public static SorguDB database;
        public static SorguDB Database
        {
            get
            {
                // The instance is created on the first read and returned on every later read.
                if (database == null)
                {
                    database = new SorguDB(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dora.db3"));
                }
                return database;
            }
        }
        public App()
        {
            InitializeComponent();
            // Registered before MainPage is built, so Syncfusion controls on that page already
            // have the license when they load.
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            MainPage = new MainPage();
        }
        protected override void OnStart()
        {
        }
        protected override void OnSleep()
        {
        }
        protected override void OnResume()
        {
        }
    }
}
