/*
 * Loads a stock list from a web API, shows it in a list view, and lets the user narrow it by text
 * and reorder it by tapping column headers. Loading first fetches a list of codes, then requests
 * each stock record one code at a time, and binds the collected list once at the end. The first
 * search caches the bound list in filtreListesi, and later searches filter that cache. Each header
 * tap sorts whatever list is bound at that moment. A single string field, sort, records the last
 * column and direction for all header handlers.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class StokDurumu : ContentPage
    {
        /// <summary>
        /// ListeGetir is async void and is not awaited, so the constructor returns while the
        /// requests are still running, and the list view stays empty until they finish.
        /// </summary>
        public StokDurumu()
        {
            InitializeComponent();
            ListeGetir();
        }

        /// <summary>
        /// Builds the list view in code. Each row comes from SatirSablonu.LoadDataTemplate, and the
        /// template's SatirSablonu instance gets this page through root.
        /// </summary>
        private void InitializeComponent()
        {
            listView = new ListView
            {
                ItemTemplate = new DataTemplate(new SatirSablonu { root = this }.LoadDataTemplate)
            };
        }

        private void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads in two stages. GET Stok/Get returns a JSON array read as ComboBoxItem objects, and
        /// their Text values serve as stock codes. For each code, GET Stok/GetStokBySinifKodu is
        /// sent with the code in a StokKodu request header, and its body is read as one Stok. The
        /// requests run one after another, so n codes cost n + 1 round trips.
        /// </summary>
        private async void ListeGetir(string filtre = null)
        {
            // Clearing the cache makes the next OnFilterTextChanged call take this newly loaded
            // list as its source.
            filtreListesi = null;
            List<Stok> Liste = new List<Stok>();
            // This first row sets only Ad to 'Stok Adı'. As an ordinary Stok it is sorted and
            // filtered like the other rows, and it is the only row bound when the first request
            // does not return 200 OK.
            Liste.Add(new Stok { Ad = "Stok Adı" });
            // The handler from Cari.Connection.ConnectionITS() and the base address from
            // Ayarlar.ApiBaseUrl serve both stages, since the relative paths resolve against
            // BaseAddress.
            HttpClient httpClient = new HttpClient(Cari.Connection.ConnectionITS());
            httpClient.BaseAddress = new Uri(Ayarlar.ApiBaseUrl);
            HttpResponseMessage response = await httpClient.GetAsync("Stok/Get");
            // Only an exact 200 status leads to the per-code stage; any other status goes straight
            // to binding the single starting row.
            if (response.StatusCode ==
                System.Net.HttpStatusCode.OK)
            {
                string result = await response.Content.ReadAsStringAsync();
                var jsonS = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Syncfusion.XForms.ComboBox.ComboBoxItem>>(result);
                foreach (var json in jsonS)
                {
                    // _StokKodu holds the code of the current pass and keeps the last code once
                    // the loop ends.
                    _StokKodu = json.Text;
                    // DefaultRequestHeaders.Add appends a value rather than replacing it, so the
                    // previous code is removed first. Without the removal, the header would carry
                    // every code sent so far.
                    httpClient.DefaultRequestHeaders.Remove("StokKodu");
                    httpClient.DefaultRequestHeaders.Add("StokKodu", _StokKodu);
                    HttpResponseMessage response2 = await httpClient.GetAsync("Stok/GetStokBySinifKodu");
                    // A per-code request that does not return 200 skips that code, and the loop
                    // moves on to the next one.
                    if (response2.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        string result2 = await response2.Content.ReadAsStringAsync();
                        var jsonS2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Stok>(result2);

                        // Rows stay unique by StokKodu: when two codes return the same stock, only
                        // the first is kept. Exists scans the whole list for each response, so
                        // this check grows with the list.
                        if (!Liste.Exists(x => x.StokKodu == jsonS2.StokKodu))
                        {
                            // Copies only the listed properties into a new Stok; every other Stok
                            // property keeps the value a new Stok starts with.
                            Liste.Add(new Stok { StokKodu = jsonS2.StokKodu, Ad = jsonS2.Ad, Ebat = jsonS2.Ebat, Boy = jsonS2.Boy, Kalinlik = jsonS2.Kalinlik, Model = jsonS2.Model, StokKategori = jsonS2.StokKategori, Renk = jsonS2.Renk, Kalite = jsonS2.Kalite, AnaGrupKodu = jsonS2.AnaGrupKodu, AltGrupKodu = jsonS2.AltGrupKodu, AnaGrupAdı = jsonS2.AnaGrupAdı, AltGrupAdı = jsonS2.AltGrupAdı, Birim = jsonS2.Birim, Cinsi = jsonS2.Cinsi, SatisFiyati = jsonS2.SatisFiyati, ParaBirimi = jsonS2.ParaBirimi, TumStokDurum = jsonS2.TumStokDurum, StokDurumu = jsonS2.StokDurumu });
                        }
                    }
                }
            }

            // Bound once, after the last response is read, so nothing from this load appears
            // before then.
            listView.ItemsSource = Liste;

        }
        /// <summary>
        /// The first call caches the bound list in filtreListesi, and every later call filters that
        /// cached list, not the previous result, so deleting characters widens the result again. A
        /// sort made before the first search is kept in the cache; sorts made after it change only
        /// the displayed list. For each item, the public string properties of Stok are checked
        /// through reflection, and the item is kept on the first property whose value contains the
        /// text.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            if (filtreListesi == null)
            {
                filtreListesi = listView.ItemsSource;
            }
            if (filtreListesi != null)
            {
                SearchBar searchBar = filterText;

                List<Stok> supList = new List<Stok>();
                foreach (var item in filtreListesi)
                {
                    Stok data = item as Stok;

                    System.Reflection.PropertyInfo[] listProp = typeof(Stok).GetProperties();
                    foreach (System.Reflection.PropertyInfo prop in listProp)
                    {
                        // Only properties declared as string are checked, so numeric or other
                        // properties never match, even when their text would contain the search.
                        if (prop.PropertyType.FullName == "System.String")
                        {
                            searchBar = filterText;
                            string totalString = searchBar.Text;
                            // With empty text, the first string property adds the item and break
                            // moves on, so clearing the box shows the whole cached list again.
                            if (!string.IsNullOrEmpty(totalString))
                            {
                                // On both sides, dotless 'ı' is replaced by 'i', and the value is
                                // lowercased; the text is tried once as typed and once lowercased.
                                // For example, the value 'Kırmızı' becomes 'kirmizi' and the
                                // search 'kırmızı' becomes 'kirmizi', so they match.
                                if ((prop.GetValue(data) != null && prop.GetValue(data).ToString().Replace("ı", "i").ToLower().Contains(totalString.Replace("ı", "i")))
                                || (prop.GetValue(data) != null && prop.GetValue(data).ToString().Replace("ı", "i").ToLower().Contains(totalString.Replace("ı", "i").ToLower())))
                                {
                                    supList.Add(data);
                                    // Stopping at the first matching property adds each item at
                                    // most once.
                                    break;
                                }
                            }
                            else
                            {
                                supList.Add(data);
                                break;
                            }
                        }
                    }
                }
                // When nothing matches, the previous binding stays on screen rather than an empty
                // list.
                if (supList.Count > 0)
                {
                    listView.ItemsSource = supList;
                }
            }
        }

        /// <summary>
        /// All header handlers follow one pattern. If sort holds this column's name with a trailing
        /// D, the bound list is sorted ascending and sort takes the name without the D; otherwise
        /// it is sorted descending and sort takes the D form. So the first tap on a column sorts
        /// descending and the next ascending. Because sort is shared, switching to another column
        /// starts that column descending. Each sort builds a new List from the bound items, so a
        /// filtered view stays filtered and filtreListesi is left as it is.
        /// </summary>
        private void StokKoduTapped(object sender, EventArgs e)
        {
            if (sort == "StokKoduD")
            {
                // If ItemsSource is not an IEnumerable<Stok>, the as cast gives null, ?. carries
                // that null through, and ItemsSource becomes null.
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.StokKodu).ToList();
                sort = "StokKodu";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.StokKodu).ToList();
                sort = "StokKoduD";
            }
        }
        private void StokAdıTapped(object sender, EventArgs e)
        {
            if (sort == "StokAdıD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Ad).ToList();
                sort = "StokAdı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Ad).ToList();
                sort = "StokAdıD";
            }
        }
        #region Ebat
        /// <summary>
        /// The ascending branch stores 'Cari Ebatı' rather than 'Ebat'. Only the comparison with
        /// 'EbatD' matters, so any other value still makes the next tap sort descending and the
        /// toggle keeps alternating.
        /// </summary>
        private void EbatTapped(object sender, EventArgs e)
        {
            if (sort == "EbatD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Ebat).ToList();
                sort = "Cari Ebatı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Ebat).ToList();
                sort = "EbatD";
            }
        }
        #endregion

        #region Boy
        private void BoyTapped(object sender, EventArgs e)
        {
            if (sort == "BoyD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Boy).ToList();
                // As in the Ebat handler, the stored value only has to differ from 'BoyD' for the
                // next tap to sort descending.
                sort = "Cari Boyı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Boy).ToList();
                sort = "BoyD";
            }
        }
        #endregion

        #region Ana_Grup
        private void Ana_GrupTapped(object sender, EventArgs e)
        {
            if (sort == "Ana_GrupD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Ana_Grup).ToList();
                sort = "Ana_Grup";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Ana_Grup).ToList();
                sort = "Ana_GrupD";
            }
        }
        #endregion

        #region Alt_Grup
        private void Alt_GrupTapped(object sender, EventArgs e)
        {
            if (sort == "Alt_GrupD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Alt_Grup).ToList();
                sort = "Alt_Grup";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Alt_Grup).ToList();
                sort = "Alt_GrupD";
            }
        }
        #endregion

        #region KALİTE
        private void KaliteTapped(object sender, EventArgs e)
        {
            if (sort == "KaliteD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Kalite).ToList();
                sort = "Kalite";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Kalite).ToList();
                sort = "KaliteD";
            }
        }
        #endregion

        #region RENk
        private void RenkTapped(object sender, EventArgs e)
        {
            if (sort == "RenkD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Renk).ToList();
                sort = "Renk";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Renk).ToList();
                sort = "RenkD";
            }
        }
        #endregion

        #region MODEL
        private void ModelTapped(object sender, EventArgs e)
        {
            if (sort == "ModelD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Model).ToList();
                sort = "Model";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Model).ToList();
                sort = "ModelD";
            }
        }
        #endregion

        #region Kategori
        private void KategoriTapped(object sender, EventArgs e)
        {
            if (sort == "KategoriD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.StokKategori).ToList();
                sort = "Kategori";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.StokKategori).ToList();
                sort = "KategoriD";
            }
        }
        #endregion

        #region Özel
        private void ÖzelTapped(object sender, EventArgs e)
        {
            if (sort == "ÖzelD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Ozel).ToList();
                sort = "Özel";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Ozel).ToList();
                sort = "ÖzelD";
            }
        }
        #endregion

        #region Birim
        private void BirimTapped(object sender, EventArgs e)
        {
            if (sort == "BirimD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Birim).ToList();
                sort = "Birim";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Birim).ToList();
                sort = "BirimD";
            }
        }
        #endregion

        #region Satış Fiyatı
        /// <summary>
        /// The check and both assignments use the same 'Satı FiyattD' and 'Satı Fiyatt' strings, so
        /// this toggle alternates like the others. Changing one of them alone would make every tap
        /// sort descending.
        /// </summary>
        private void SatışFiyatıTapped(object sender, EventArgs e)
        {
            if (sort == "Satı FiyattD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.SatisFiyati).ToList();
                sort = "Satı Fiyatt";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.SatisFiyati).ToList();
                sort = "Satı FiyattD";
            }
        }
        #endregion

        #region Para Birimi
        private void ParaBirimiTapped(object sender, EventArgs e)
        {
            if (sort == "ParaBirimiD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.ParaBirimi).ToList();
                sort = "ParaBirimi";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.ParaBirimi).ToList();
                sort = "ParaBirimiD";
            }
        }
        #endregion

        #region Tüm Depolar
        /// <summary>
        /// The sort key is TumStokDurum, while the handler and its sort values use the TümDepolar
        /// name.
        /// </summary>
        private void TümDepolarTapped(object sender, EventArgs e)
        {
            if (sort == "TümDepolarD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.TumStokDurum).ToList();
                sort = "TümDepolar";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.TumStokDurum).ToList();
                sort = "TümDepolarD";
            }
        }
        #endregion

        #region Kalınlık
        /// <summary>
        /// Same toggle as the other columns, keyed on Kalinlik, with the KalinlikD form marking the
        /// last sort as descending.
        /// </summary>
        private void KalinlikTapped(object sender, EventArgs e)
        {
            if (sort == "KalinlikD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Kalinlik).ToList();
                sort = "Kalinlik";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Kalinlik).ToList();
                sort = "KalinlikD";
            }
        }
        #endregion

        #region Cinsi
        private void CinsiTapped(object sender, EventArgs e)
        {
            if (sort == "CinsiD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.Cinsi).ToList();
                sort = "Cinsi";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.Cinsi).ToList();
                sort = "CinsiD";
            }
        }
        #endregion
        #region Ana Grup Kodu
        private void AnaGrupKoduTapped(object sender, EventArgs e)
        {
            if (sort == "AnaGrupKoduD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.AnaGrupKodu).ToList();
                sort = "AnaGrupKodu";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.AnaGrupKodu).ToList();
                sort = "AnaGrupKoduD";
            }
        }
        #endregion
        #region Ana Grup Adı
        private void AnaGrupAdıTapped(object sender, EventArgs e)
        {
            if (sort == "AnaGrupAdıD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.AnaGrupAdı).ToList();
                sort = "AnaGrupAdı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.AnaGrupAdı).ToList();
                sort = "AnaGrupAdıD";
            }
        }
        #endregion
        #region Alt Grup Kodu
        private void AltGrupKoduTapped(object sender, EventArgs e)
        {
            if (sort == "AltGrupKoduD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.AltGrupKodu).ToList();
                sort = "AltGrupKodu";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.AltGrupKodu).ToList();
                sort = "AltGrupKoduD";
            }
        }
        #endregion
        #region Alt Grup Adı
        private void AltGrupAdıTapped(object sender, EventArgs e)
        {
            if (sort == "AltGrupAdıD")
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderBy(x => x.AltGrupAdı).ToList();
                sort = "AltGrupAdı";
            }
            else
            {
                listView.ItemsSource = (listView.ItemsSource as IEnumerable<Stok>)?.OrderByDescending(x => x.AltGrupAdı).ToList();
                sort = "AltGrupAdıD";
            }
        }
        #endregion
    }
}
