/*
 * Filters, opens and marks rows of a stock list page. Typing in filterText calls
 * OnFilterTextChanged, which keeps a snapshot of the list's rows and rebuilds ItemsSource from it
 * with FilterContacts. Tapping a row pushes a StokDetayliRaporSatirSatirDesen page built from that
 * row's fields plus radioSelectedString and Kontrol. The column-header tap handlers each flip one
 * of the shared Ara flags. They then either call MyListView, which makes border4 visible through
 * arrayGorsel, or hide arrayGorsel when no flag is left on. The page's state is the snapshot
 * tumKayitlar, the flags, arrayGorsel and the last tapped index i.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class StokAlimDetayliRaporu : ContentPage
    {
        /// <summary>
        /// Only wires the list; no rows are loaded here, so ItemsSource stays as the rest of the
        /// class sets it.
        /// </summary>
        public StokAlimDetayliRaporu()
        {
            InitializeComponent();
             
        }

        /// <summary>
        /// Must run before any tap or filter so that row taps reach listView_ItemTapped and every
        /// row is drawn by the shared template.
        /// </summary>
        private void InitializeComponent()
        {
            listView.ItemTapped += listView_ItemTapped;
            listView.ItemTemplate = new DataTemplate(new ListeSatirSablonu { root = this }.LoadDataTemplate);
        }

        /// <summary>
        /// Full row set captured at the first filter keystroke; null until then, and it is not
        /// refreshed later, so every filter pass starts from the rows present at that moment.
        /// </summary>
        List<object> tumKayitlar;

        /// <summary>
        /// Filtering always runs over the snapshot, never over the current ItemsSource, so deleting
        /// characters widens the result again instead of filtering an already narrowed list.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The snapshot is taken only once and only if rows exist; with a null ItemsSource
            // nothing happens and the next keystroke tries again.
            if (tumKayitlar == null && listView.ItemsSource != null)
            {
                tumKayitlar = listView.ItemsSource.Cast<object>().ToList();
            }
            if (tumKayitlar != null)
            {
                // Assigns a new List each time, which makes the ListView reload; clearing the box
                // makes FilterContacts return true for every row and restores the full snapshot.
                listView.ItemsSource = tumKayitlar.Where(FilterContacts).ToList();
            }
        }

        /// <summary>
        /// Row predicate for the text filter: the first word must match the stock code or name, and
        /// an optional second word must also match one of four other fields. Words after the second
        /// are ignored.
        /// </summary>
        private bool FilterContacts(object record)
        {

            // Any item not of this row type is rejected by the final return false, so a mixed
            // ItemsSource would lose those items while filtering.
            if (record is StokIslemleri.StokIslemleri.ItemInvoicedetailstoklarListesiGorsel contact)
            {
                // Empty or all-space text accepts every row, and it also guarantees that the Split
                // below yields at least one word, so list[0] is in range.
                if (string.IsNullOrWhiteSpace(filterText.Text))
                    return true;
                // Splitting on single spaces with RemoveEmptyEntries turns "  ab-12   kg " into
                // ["ab-12", "kg"]; runs of spaces never produce empty words.
                var list = filterText.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Upper-cased and with dashes removed: "ab-12" becomes "AB12".
                var alternatif = list[0].Trim().ToUpper().Replace("-", "");
                // Dashes are removed from the stock code as well, so "AB-123" → "AB123" contains
                // "AB12" and matches. The stock name keeps its dashes and is compared with the
                // dash-free word, so a name "A-B" is not found by typing "a-b". Matching is by
                // substring, using the current culture's upper-casing.
                if (contact.STOK_KODU.ToUpper().Replace("-", "").Contains(alternatif)
                                       || contact.STOK_ADI.ToUpper().Contains(alternatif)
                                       )
                {
                    // With one word, a code or name hit is enough; with two words the row must
                    // also pass the second test.
                    if (list.Length > 1)
                    {
                        // Capitalises the second word, e.g. "kg" → "Kg", but the comparison below
                        // upper-cases it again to "KG", so the result matches the plain
                        // upper-cased word.
                        string firstCapital = char.ToUpper(list[1].Trim()[0]) + list[1].Trim().Substring(1).ToLower();
                        // Second-word test, a substring match on unit name, tariff code, currency
                        // or tariff kind. E.g. "ab-12 usd" keeps an "AB-123" row whose PARA_BIRIMI
                        // is "USD" and drops one in "EUR".
                        if (contact.BIRIM_ADI.ToUpper().Contains(list[1].Trim().ToUpper())
                                                     || contact.GUMRUK_TARIFE_KODU.ToUpper().Contains(list[1].Trim().ToUpper())
                                                  || contact.PARA_BIRIMI.ToUpper().Contains(list[1].Trim().ToUpper())
                                                  || contact.GUMRUK_TARIFE_CINSI.ToUpper().Contains(firstCapital.Trim().ToUpper()))
                        {
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

      

        /// <summary>
        /// Opens the detail page for the tapped row and records the row's position in i. Any
        /// exception in the cast, the page constructor or the navigation is shown to the user as a
        /// long alert with its message.
        /// </summary>
        private async void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item carries no row, so the handler returns before any cast or
                // navigation.
                if (e.Item == null)
                {
                    return;
                }
                // Direct cast: a tapped item of another type throws here and ends in the alert
                // below.
                var siparis = (DranoTor.StokIslemleri.StokIslemleri.ItemInvoicedetailstoklarListesiGorsel)e.Item;

                // Passes ten row fields in a fixed order, followed by the page-level
                // radioSelectedString and Kontrol; the detail page's constructor depends on this
                // order.
                StokDetayliRaporSatirSatirDesen forum = new StokDetayliRaporSatirSatirDesen(siparis.STOK_KODU, siparis.STOK_ADI, siparis.BIRIM_ADI,
                    siparis.GUMRUK_TARIFE_KODU, siparis.PARA_BIRIMI, siparis.GUMRUK_TARIFE_CINSI,
                    siparis.BİRİM, siparis.SATIS_FIYATI, siparis.SPEC_RECNO,siparis.EXIMKODU,radioSelectedString,Kontrol);
                // Awaited, so the index and selection updates below run only after the push
                // completes.
                await Navigation.PushAsync(forum);
                var firstObject = e.Item as DranoTor.StokIslemleri.StokIslemleri.ItemInvoicedetailstoklarListesiGorsel;
                // Position of the tapped row in the current, possibly filtered, ItemsSource, found
                // by IndexOf (which uses the item's Equals). After filtering it can differ from
                // the row's position in tumKayitlar.
                i = listView.ItemsSource.Cast<object>().ToList().IndexOf(firstObject);
                // Clearing the selection removes the row highlight once the user comes back from
                // the detail page.
                listView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                // Uses the platform IMessage service obtained through DependencyService; only the
                // message text is shown, not the stack trace.
                DependencyService.Get<IMessage>().LongAlert2("Hata var = ", "\n" + ex.Message);
            }

        }
        /// <summary>
        /// Index of the last tapped row within the ItemsSource of that moment; 0 until the first
        /// tap.
        /// </summary>
        int i;
    

        /// <summary>
        /// Stays false in this code and is handed to every detail page the tap handler creates.
        /// </summary>
        bool Kontrol = false;
        /// <summary>
        /// Borders that the header taps show or hide; it starts empty, so hiding before the first
        /// MyListView call does nothing.
        /// </summary>
        List<SfBorder> arrayGorsel = new List<SfBorder>();
        /// <summary>
        /// Chooses the border set for the given screen key and makes each one visible. Every listed
        /// key maps to a list holding only border4; an unknown key leaves arrayGorsel as it was and
        /// only re-shows that.
        /// </summary>
        async void MyListView(string StoKkodu, string stokAdi, string ekran)
        {

            try
            {
                // Keys are compared by exact, case-sensitive string equality, including the
                // Turkish letters in "StokAdı", "AnaGrupAdı" and similar keys.
                if (ekran == "StokKodu")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };

                }
                if (ekran == "StokAdı")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };
                }

                if (ekran == "Cinsi")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };
                }

                if (ekran == "AnaGrupAdı")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };
                }

                if (ekran == "AltGrupAdı")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };
                }

                if (ekran == "TümDepolar")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };
                }

                if (ekran == "Birim")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };
                }

                if (ekran == "SatışFiyatı")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };
                }
                if (ekran == "ParaBirimi")
                {
                    arrayGorsel = new List<SfBorder>
                {
                    border4,

                };
                }

                // Only borders that are hidden are changed; borders that are already visible are
                // left as they are.
                for (int i = 0; i < arrayGorsel.Count; i++)
                {
                    if (!arrayGorsel[i].IsVisible)
                    {
                        arrayGorsel[i].IsVisible = true;
                    }
                }

            }
            catch (Exception ex)
            {

                // A failure here appears as a short alert, unlike the long alert used for row
                // taps.
                DependencyService.Get<IMessage>().ShortAlert2("Hata var = ", "\n" + ex.Message);
            };

        }

        /// <summary>
        /// One toggle per header. Each tap handler flips its own flag and reads the rest to decide
        /// whether hiding the borders is allowed; OzelAlanKoduAra takes part in the same checks.
        /// </summary>
        bool StokAdisiAra = false;
        bool StokKodusuAra = false;
        bool CinsiAra = false;
        bool AnaGrupKoduAra = false;
        bool AnaGrupAdıAra = false;
        bool AltGrupKoduAra = false;
        bool AltGrupAdıAra = false;
        bool TümDepolarAra = false;
        bool BirimAra = false;
        bool FiyatAra = false;
        bool ParaBirimiAra = false;

        /// <summary>
        /// Flips StokKodusuAra. When it turns on, border4 is shown whatever the other flags are,
        /// because both branches make the same call. When it turns off, the borders are hidden only
        /// if every other flag is also off; otherwise MyListView is called with "Z-A", which keeps
        /// border4 visible. Any exception is caught and dropped without a message.
        /// </summary>
        private void StokKoduTapped(object sender, EventArgs e)
        {
            try
            {
                // Plain toggle: each tap inverts the flag, so two taps return to the starting
                // state.
                if (StokKodusuAra == false)
                {
                    StokKodusuAra = true;
                }
                else if (StokKodusuAra == true)
                {
                    StokKodusuAra = false;
                }

                // The flag's new value, not the old one, decides between the show path and the
                // hide path.
                if (StokKodusuAra == true)
                {
                    // The check lists every flag except this handler's own; both outcomes make the
                    // same call with "A-Z".
                    if ((StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false) && (AnaGrupAdıAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        MyListView("StokKodu", "A-Z", "StokKodu");
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("StokKodu", "A-Z", "StokKodu");
                    }
                }
                else if (StokKodusuAra == false)
                {

                    // Hiding happens only when this was the last flag on, so a border shown for
                    // one header stays visible while another header is still active.
                    if ((StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false) && (AnaGrupAdıAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        // Hides each border in the current arrayGorsel, which after any MyListView
                        // call holds only border4.
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("StokKodu", "Z-A", "StokKodu");
                    }
                };
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same toggle logic as StokKoduTapped, for StokAdisiAra with screen key "StokAdı"; turning
        /// off while another flag is set re-shows the border with "Z-A".
        /// </summary>
        private void StokAdıTapped(object sender, EventArgs e)
        {
            try
            {
                if (StokAdisiAra == false)
                {
                    StokAdisiAra = true;
                }
                else if (StokAdisiAra == true)
                {
                    StokAdisiAra = false;
                }
                if (StokAdisiAra == true)
                {
                    if ((StokKodusuAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false) && (AnaGrupAdıAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        MyListView("StokAdı", "A-Z", "StokAdı");
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("StokAdı", "A-Z", "StokAdı");
                    }
                }
                else if (StokAdisiAra == false)
                {
                    if ((StokKodusuAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false) && (AnaGrupAdıAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("StokAdı", "Z-A", "StokAdı");
                    }
                };
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Same toggle logic for CinsiAra with key "Cinsi": on means show, and off means hide only
        /// if no other flag remains set.
        /// </summary>
        private void CinsiTapped(object sender, EventArgs e)
        {
            try
            {
                if (CinsiAra == false)
                {
                    CinsiAra = true;
                }
                else if (CinsiAra == true)
                {
                    CinsiAra = false;
                }
                if (CinsiAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false) && (AnaGrupAdıAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        MyListView("Cinsi", "A-Z", "Cinsi");

                    }
                    else
                    {
                        MyListView("Cinsi", "A-Z", "Cinsi");
                    }
                }
                else if (CinsiAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false) && (AnaGrupAdıAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("Cinsi", "Z-A", "Cinsi");
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }
        

        /// <summary>
        /// Toggles AnaGrupKoduAra but passes the screen key "AnaGrupAdı", so MyListView gives it
        /// the same border set as the group-name header.
        /// </summary>
        private void AnaGrupKoduTapped(object sender, EventArgs e)
        {
            try
            {
                if (AnaGrupKoduAra == false)
                {
                    AnaGrupKoduAra = true;
                }
                else if (AnaGrupKoduAra == true)
                {
                    AnaGrupKoduAra = false;
                }
                if (AnaGrupKoduAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupAdıAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        // The first argument differs from the key ("AnaGrupKodu" vs "AnaGrupAdı");
                        // MyListView picks the borders by the third argument.
                        MyListView("AnaGrupKodu", "A-Z", "AnaGrupAdı");

                    }
                    else
                    {
                        MyListView("AnaGrupKodu", "A-Z", "AnaGrupAdı");
                    }
                }
                else if (AnaGrupKoduAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupAdıAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("AnaGrupKodu", "Z-A", "AnaGrupAdı");
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Toggle for AnaGrupAdıAra with key "AnaGrupAdı"; it shares its border set with
        /// AnaGrupKoduTapped.
        /// </summary>
        private void AnaGrupAdıTapped(object sender, EventArgs e)
        {
            try
            {
                if (AnaGrupAdıAra == false)
                {
                    AnaGrupAdıAra = true;
                }
                else if (AnaGrupAdıAra == true)
                {
                    AnaGrupAdıAra = false;
                }
                if (AnaGrupAdıAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        MyListView("AnaGrupAdı", "A-Z", "AnaGrupAdı");

                    }
                    else
                    {
                        MyListView("AnaGrupAdı", "A-Z", "AnaGrupAdı");
                    }
                }
                else if (AnaGrupAdıAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false)
                      && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("AnaGrupAdı", "Z-A", "AnaGrupAdı");
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Toggles AltGrupKoduAra and uses the key "AltGrupAdı", the same border set as the
        /// sub-group-name header.
        /// </summary>
        private void AltGrupKoduTapped(object sender, EventArgs e)
        {
            try
            {
                if (AltGrupKoduAra == false)
                {
                    AltGrupKoduAra = true;
                }
                else if (AltGrupKoduAra == true)
                {
                    AltGrupKoduAra = false;
                }
                if (AltGrupKoduAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false)
                      && (AnaGrupAdıAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        // As with the main group, the first argument is "AltGrupKodu" and the
                        // third, which picks the borders, is "AltGrupAdı".
                        MyListView("AltGrupKodu", "A-Z", "AltGrupAdı");

                    }
                    else
                    {
                        MyListView("AltGrupKodu", "A-Z", "AltGrupAdı");
                    }
                }
                else if (AltGrupKoduAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false)
                      && (AnaGrupAdıAra == false) && (AltGrupAdıAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("AltGrupKodu", "Z-A", "AltGrupAdı");
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Toggle for AltGrupAdıAra with key "AltGrupAdı"; the logic matches the other header
        /// handlers.
        /// </summary>
        private void AltGrupAdıTapped(object sender, EventArgs e)
        {
            try
            {
                if (AltGrupAdıAra == false)
                {
                    AltGrupAdıAra = true;
                }
                else if (AltGrupAdıAra == true)
                {
                    AltGrupAdıAra = false;
                }
                if (AltGrupAdıAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false)
                      && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        MyListView("AltGrupAdı", "A-Z", "AltGrupAdı");

                    }
                    else
                    {
                        MyListView("AltGrupAdı", "A-Z", "AltGrupAdı");
                    }
                }
                else if (AltGrupAdıAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (CinsiAra == false) && (AnaGrupKoduAra == false)
                     && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("AltGrupAdı", "Z-A", "AltGrupAdı");
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Toggle for TümDepolarAra with key "TümDepolar"; on means show, and off means hide only
        /// when every other flag is false.
        /// </summary>
        private void TümDepolarTapped(object sender, EventArgs e)
        {
            try
            {
                if (TümDepolarAra == false)
                {
                    TümDepolarAra = true;
                }
                else if (TümDepolarAra == true)
                {
                    TümDepolarAra = false;
                }
                if (TümDepolarAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false)
                        && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (CinsiAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        MyListView("TümDepolar", "A-Z", "TümDepolar");

                    }
                    else
                    {
                        MyListView("TümDepolar", "A-Z", "TümDepolar");
                    }
                }
                else if (TümDepolarAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false)
                        && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (CinsiAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("TümDepolar", "Z-A", "TümDepolar");
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Toggle for BirimAra with key "Birim"; its check lists the same ten other flags as the
        /// rest of the handlers.
        /// </summary>
        private void BirimTapped(object sender, EventArgs e)
        {
            try
            {
                if (BirimAra == false)
                {
                    BirimAra = true;
                }
                else if (BirimAra == true)
                {
                    BirimAra = false;
                }
                if (BirimAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false)
                        && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (CinsiAra == false) && (TümDepolarAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        MyListView("Birim", "A-Z", "Birim");

                    }
                    else
                    {
                        MyListView("Birim", "A-Z", "Birim");
                    }
                }
                else if (BirimAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false)
                        && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (CinsiAra == false) && (TümDepolarAra == false)
                      && (FiyatAra == false) && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("Birim", "Z-A", "Birim");
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Toggles FiyatAra with key "SatışFiyatı". Instead of "A-Z" and "Z-A" it passes "Azalan"
        /// when turning on and "Artan" when turning off with other flags still set.
        /// </summary>
        private void SatışFiyatıTapped(object sender, EventArgs e)
        {
            try
            {
                if (FiyatAra == false)
                {
                    FiyatAra = true;
                }
                else if (FiyatAra == true)
                {
                    FiyatAra = false;
                }

                if (FiyatAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false)
                        && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (CinsiAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                       && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        // Both branches make this same call, so the other flags do not change the
                        // result when the price flag turns on.
                        MyListView("SatışFiyatı", "Azalan", "SatışFiyatı");
                    }
                    else
                    {
                        MyListView("SatışFiyatı", "Azalan", "SatışFiyatı");
                    }
                }
                else if (FiyatAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false)
                        && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (CinsiAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (ParaBirimiAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("SatışFiyatı", "Artan", "SatışFiyatı");
                    }
                };
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Toggle for ParaBirimiAra with key "ParaBirimi"; the logic and its hide condition match
        /// the other header handlers.
        /// </summary>
        private void ParaBirimiTapped(object sender, EventArgs e)
        {
            try
            {
                if (ParaBirimiAra == false)
                {
                    ParaBirimiAra = true;
                }
                else if (ParaBirimiAra == true)
                {
                    ParaBirimiAra = false;
                }

                if (ParaBirimiAra == true)
                {
                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false)
                        && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (CinsiAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                       && (FiyatAra == false) && (OzelAlanKoduAra == false))
                    {
                        MyListView("ParaBirimi", "A-Z", "ParaBirimi");

                    }
                    else
                    {
                        MyListView("ParaBirimi", "A-Z", "ParaBirimi");
                    }
                }
                else if (ParaBirimiAra == false)
                {

                    if ((StokKodusuAra == false) && (StokAdisiAra == false) && (AnaGrupKoduAra == false)
                        && (AnaGrupAdıAra == false) && (AltGrupKoduAra == false) && (AltGrupAdıAra == false) && (CinsiAra == false) && (TümDepolarAra == false) && (BirimAra == false)
                      && (FiyatAra == false) && (OzelAlanKoduAra == false))
                    {
                        for (int i = 0; i < arrayGorsel.Count; i++)
                        {
                            arrayGorsel[i].IsVisible = false;
                        }
                    }
                    else
                    {
                        //eğer diğer filterler boş değilse devam ettir.
                        MyListView("ParaBirimi", "Z-A", "ParaBirimi");
                    }
                };
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Opens MenuPage on top of the current navigation stack.
        /// </summary>
        private void TapGestureRecognizer_Tapped_HizliErisim(object sender, EventArgs e)
        {
            try
            {
                // The navigation task is started without awaiting, so the method returns at once
                // and the catch sees only exceptions thrown before PushAsync returns its task; any
                // it catches are dropped.
                Navigation.PushAsync(new MenuPage());
            }
            catch (Exception ex)
            {

            }
        }
    }
}
