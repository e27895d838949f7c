/*
 * Loads sub-group records from a web API whose host and port are decrypted from the first stored
 * settings record, then shows them in a list that the search box narrows by name as the user
 * types. Tapping an item writes its name and code into that settings record, sets its page name to
 * "AltGrup2" and closes this page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using DranoTor.Modull;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ComboBox;
using System.Net.Http;

namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AltGrup : ContentPage
    {
        public static string sayfa_adi = "AltGrup";
        public static string gelen_sayfa_adi = "";

        List<SprModell> AltGrup_adlari;

        public static string AltGrup_adi = "";
        public static string AltGrupId = "";

        public AltGrup()
        {
            InitializeComponent();
            // The call is not awaited, so searching can start before the list has arrived.
            Gelen_Degerler();
            InitSearch();
        }

        private async void Liste_AltGrup_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tiklanan = e.Item as SprModell;

            // Only the first settings record is read and updated; First needs at least one stored
            // record.
            List<Ayar> listem = await App.Database.VerileriGetirAsync();
            Ayar a = await App.Database.IDileGetirAsync(listem.First().ID);
            a.AltGrupAdi = tiklanan.AltGrupAdi;
            a.AltGrupKodu = tiklanan.AltGrupKodu;
            a.sayfa_adi = "AltGrup2";
            await App.Database.KaydetAsync(a);

            // The page name is read from the list loaded before saving: "Ayar" closes a modal
            // page, and any other value pops the navigation stack.
            if (listem.First().sayfa_adi == "Ayar")
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                await Navigation.PopAsync();
            }

        }


        private async void Gelen_Degerler()
        {
            List<Ayar> listem = await App.Database.VerileriGetirAsync();
            // Any failure inside, such as a network or JSON error, is swallowed and leaves
            // AltGrup_adlari null.
            try
            {
                var client = new HttpClient() { DefaultRequestHeaders = { { "User-Agent", "Mozilla" } } };
                var service = client.GetStringAsync("http://" + Sifrele.DBTdecrypt(listem.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(listem.First().Port) + "/api/EkoYeni/AltGrupListesi/?&user=" + listem.First().login_kul_adi + "&sifre=" + listem.First().login_sifre);
                var result = await service;

                AltGrup_adlari = JsonConvert.DeserializeObject<List<SprModell>>(result);

                Liste_AltGrup.ItemsSource = AltGrup_adlari;

            }
            catch (Exception)
            {
            }
        }



        private void InitSearch()
        {
            Stok_search.TextChanged += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };

            Stok_search.SearchButtonPressed += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };
        }

        private void FilterItem(string filter)
        {
            Liste_AltGrup.ItemsSource = AltGrup_adlari;
            Liste_AltGrup.BeginRefresh();
            // Blank text restores the full list; otherwise matching is a case-insensitive
            // substring test that skips null names, so "vid" matches "Vidalar".
            if (string.IsNullOrWhiteSpace(filter))
            {
                Liste_AltGrup.ItemsSource = AltGrup_adlari;
            }
            else if (AltGrup_adlari != null)
            {
                Liste_AltGrup.ItemsSource = AltGrup_adlari.Where(x => x.AltGrupAdi != null && x.AltGrupAdi.ToLower().Contains(filter.ToLower()));
            }
            Liste_AltGrup.EndRefresh();
        }

    }
}
