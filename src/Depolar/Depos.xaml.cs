/*
 * Shows a searchable list of depots fetched from a remote API and saves the tapped one into the
 * first stored settings record. The constructor starts the load, which fills depo_adlari and the
 * list view, and wires the search bar to a filter over that same list. Tapping an item saves it
 * and closes the page.
 */
using DranoTor.Modull;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Depolar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Depos : ContentPage
    {
        /// <summary>
        /// ID of the first depot the API returned; stays 0 until loading succeeds.
        /// </summary>
        int ilk_depo = 0;
        List<SprModell> depo_adlari;
        public static string sayfa_adi = "Depo", gelen_sayfa_adi = "", depo_adi = "", depoId = "";
        public static ArrayList gelen_veriler = new ArrayList();
        public Depos()
        {
            InitializeComponent();
            Gelen_Degerler();
            InitSearch();
        }
        async void Liste_Depo_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            SprModell tiklanan = e.Item as SprModell;

            var list = await App.Database.VerileriGetirAsync();
            List<Ayar> vtdeger = list;
            // Needs at least one stored record, since vtdeger[0] throws on an empty list; the
            // record is reloaded by ID so saving overwrites that row.
            var c = await App.Database.IDileGetirAsync(vtdeger[0].ID);

            c.depoAdi = tiklanan.depoAdi;
            c.depoID = tiklanan.depoID;
            c.Defaultdepoid = ilk_depo;
            c.sayfa_adi = "Depos";
            await App.Database.KaydetAsync(c);
            // Tests the page name read before saving, not the "Depos" just written, so a page
            // opened from "Ayar" is closed modally.
            if (vtdeger[0].sayfa_adi == "Ayar")
                await Navigation.PopModalAsync();
            else
                await Navigation.PopAsync();

        }

        /// <summary>
        /// As async void it is not awaited by the constructor; any failure, including an empty API
        /// result reaching depo_adlari[0], is swallowed and leaves the list unfilled.
        /// </summary>
        async void Gelen_Degerler()
        {
            try
            {
                #region Database Degerler

                var list = await App.Database.VerileriGetirAsync();
                List<Ayar> vtdeger = list;

                #endregion

                #region Stoklistesi


                var http = new HttpClient()
                {
                    DefaultRequestHeaders =
                      {
                            {"User-Agent","Mozilla" }
                      }
                };

                // Host and port are stored encrypted and decrypted here; user name and password
                // travel as query parameters.
                var url = "http://" + Sifrele.DBTdecrypt(vtdeger[0].VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(vtdeger[0].Port) + "/api/EkoYeni/DepoListesi/?&user=" + vtdeger[0].login_kul_adi + "&sifre=" + vtdeger[0].login_sifre + "";

                var result = await http.GetStringAsync(url);
                depo_adlari = JsonConvert.DeserializeObject<List<SprModell>>(result);
                Liste_Depo.ItemsSource = depo_adlari;
                ilk_depo = depo_adlari[0].depoID;

                #endregion
            }
            catch { }


        }




        void InitSearch()
        {
            this.Stok_search.TextChanged += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };
            this.Stok_search.SearchButtonPressed += (s, e) =>
            {
                FilterItem(Stok_search.Text);
            };
        }

        async void FilterItem(string filter)
        {

            Liste_Depo.ItemsSource = depo_adlari;
            Liste_Depo.BeginRefresh();
            // A blank filter, or a list not yet loaded, shows the full list.
            if (string.IsNullOrWhiteSpace(filter) || depo_adlari == null)
            {
                Liste_Depo.ItemsSource = depo_adlari;
            }
            else
            {
                // Case-insensitive substring match skipping null names; for example, filter "an"
                // keeps "Ana Depo".
                Liste_Depo.ItemsSource = depo_adlari.Where(x => x.depoAdi != null && x.depoAdi.ToLower().Contains(filter.ToLower()));

            }
            Liste_Depo.EndRefresh();
        }

    }
}
