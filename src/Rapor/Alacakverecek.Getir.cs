/*
 * Fetches rows for the chosen date range and currency from a web service, groups them by the field
 * named in PckrSatır, and sums Borç and Alacak for each group. VerileriGetir reads the two pickers
 * and loads the stored settings through App.Database. It builds a GET URL from those settings,
 * deserializes the reply into AlacakVerecekGelen rows, folds them into AlacakVerecek totals,
 * formats the totals as text and binds them to Liste_Anagruplar. A loading dialog covers the work
 * and is hidden on success and on failure. Any exception ends in a single alert, and the list
 * keeps whatever it showed before.
 */
using DranoTor.Modull;
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.Rapor
{
    public partial class Alacakverecek : ContentPage
    {
        /// <summary>
        /// Being async void, this returns no task, so a caller cannot await it or learn when the
        /// list has been filled. Every failure is handled by the catch block below rather than
        /// passed back to the caller.
        /// </summary>
        public async void VerileriGetir()
        {
            try
            {
                // The selected text must equal one of the case labels in the switch exactly. Any
                // other value matches no case, so the loop adds nothing and the list is bound to
                // an empty result.
                string Satır = string.Empty;
                // With no item selected, SelectedItem is null and ToString throws. Control then
                // goes straight to the catch block, which hides a dialog that was never shown and
                // shows the alert.
                Satır = PckrSatır.SelectedItem.ToString();
                int ParaBirimi = 0;
                // The picker index is remapped before it goes into the URL: 0 sends 3, 1 sends 0,
                // 2 sends 1 and 3 sends 2. Any other index, including -1 when nothing is selected,
                // leaves the initial 0, so picking the second entry and picking nothing send the
                // same value.
                int ind = PckrParaBirimi.SelectedIndex;
                if (ind == 0)
                    ParaBirimi = 3;
                else if (ind == 1)
                    ParaBirimi = 0;
                else if (ind == 2)
                    ParaBirimi = 1;
                else if (ind == 3)
                    ParaBirimi = 2;

                // The black mask blocks the page until HideLoading runs. Both the success path and
                // the catch block call it, so the dialog is always closed once it has been opened.
                UserDialogs.Instance.ShowLoading("Stok Bilgisi Getiriliyor...", MaskType.Black);

                // The URL uses only the first settings record. If no record is stored, First
                // throws InvalidOperationException and the user sees the alert instead of a list.
                List<Ayar> ListAyar = await App.Database.VerileriGetirAsync();
                // A new client is created on every call, and its User-Agent header is set before
                // the request is sent.
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Add("User-Agent", "Mozilla");
                // Host and port are read from the first settings record through
                // Sifrele.DBTdecrypt, and the other query values are used as stored. Both dates
                // are written as eight digits, year first, so the service receives whole days with
                // no time part.
                string url = "http://" + Sifrele.DBTdecrypt(ListAyar.First().VeriTabaniYolu) + ":" + Sifrele.DBTdecrypt(ListAyar.First().Port) + "/api/EkoYeni/AlacakVerecekKupGetir/?baslamaTarihi=" + PickerBaslama.Date.ToString("yyyyMMdd") + "&bitisTarihi=" + PickerBitis.Date.ToString("yyyyMMdd") +
                    "&srmMerkeziKodu=" + ListAyar.First().SorM_Kodu +
                    "&paraBirimi=" + ParaBirimi +
                    "&user=" + ListAyar.First().login_kul_adi +
                    "&sifre=" + ListAyar.First().login_sifre;


                // GetStringAsync throws HttpRequestException on a non-success status, so a server
                // error reaches the catch block. A body that deserializes to null makes Count
                // throw in the loop below, which ends the same way.
                List<AlacakVerecekGelen> ListAlacakVerecek = JsonConvert.DeserializeObject<List<AlacakVerecekGelen>>(await client.GetStringAsync(url));

                // Each entry holds one group key in Satır and the running Borç and Alacak totals
                // for that key. Entries stay in the order their keys first appear in the reply.
                List<AlacakVerecek> List = new List<AlacakVerecek>();
                // Each incoming row is added to exactly one group, chosen by the field the picker
                // names.
                for (int i = 0; i < ListAlacakVerecek.Count(); i++)
                {
                    AlacakVerecekGelen AlacakVerecekGelen = ListAlacakVerecek[i];
                    // Every case does the same thing with a different key field. If no entry has
                    // that key, a new entry is seeded with the row's amounts; otherwise the
                    // amounts are added to the existing entry. For example, three rows with keys
                    // A, B, A and Borç 10, 5, 7 give two entries: A with 17 and B with 5.
                    switch (Satır)
                    {
                        case "SrmMerkeziAdi":

                            // Keys are compared with string ==, which is ordinal and
                            // case-sensitive, so "abc" and "ABC" form separate groups. Rows whose
                            // key is null are grouped together, because == treats two nulls as
                            // equal.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.SrmMerkeziAdi).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.SrmMerkeziAdi;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                // The lookup runs again for each total. Both lookups find the same
                                // entry because the key has not changed in between. Each lookup
                                // scans the whole list, so the work grows with rows times groups.
                                List.Where(x => x.Satır == AlacakVerecekGelen.SrmMerkeziAdi).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.SrmMerkeziAdi).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "SrmMerkeziKodu":

                            // Same grouping as above, keyed by SrmMerkeziKodu instead of
                            // SrmMerkeziAdi. A code and a name are never mixed in one run, because
                            // Satır stays fixed for the whole loop.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.SrmMerkeziKodu).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.SrmMerkeziKodu;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.SrmMerkeziKodu).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.SrmMerkeziKodu).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "Cari":

                            // Grouping by Cari. Rows whose Cari text differs only in spacing or
                            // letter case end up as separate entries.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.Cari).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.Cari;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.Cari).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.Cari).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "CariKodu":

                            // CariKodu works the same way as Cari. Only the key field read from
                            // each row changes.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.CariKodu).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.CariKodu;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.CariKodu).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.CariKodu).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "KarşıHesapAdı":

                            // KarşıHesapAdı is used as the key exactly as received, with no
                            // trimming or case folding.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapAdı).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.KarşıHesapAdı;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapAdı).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapAdı).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "KarşıHesapKodu":

                            // Same pattern keyed by KarşıHesapKodu. A new entry is seeded with the
                            // row's own amounts, so a group's total is never short by its first
                            // row.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapKodu).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.KarşıHesapKodu;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapKodu).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapKodu).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "StokAdı":

                            // Grouping by StokAdı. Two items with the same name but different
                            // codes are merged into one entry here, which StokKodu would keep
                            // apart.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.StokAdı).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.StokAdı;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.StokAdı).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.StokAdı).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "StokKodu":

                            // Same pattern keyed by StokKodu.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.StokKodu).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.StokKodu;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.StokKodu).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.StokKodu).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "Açıklama":

                            // Açıklama is free text, so rows merge only when their text is
                            // identical character for character.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.Açıklama).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.Açıklama;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.Açıklama).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.Açıklama).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "ParaBirimi":

                            // Groups by the ParaBirimi field of each row. This is separate from
                            // the numeric ParaBirimi sent in the URL, which only filters what the
                            // service returns.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.ParaBirimi).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.ParaBirimi;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.ParaBirimi).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.ParaBirimi).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "EvrakTipi":

                            // Same pattern keyed by EvrakTipi.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.EvrakTipi).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.EvrakTipi;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.EvrakTipi).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.EvrakTipi).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "EvrakCinsi":

                            // Same pattern keyed by EvrakCinsi.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.EvrakCinsi).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.EvrakCinsi;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.EvrakCinsi).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.EvrakCinsi).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "Tarih":

                            // The key is the date part formatted as dd/MM/yyyy, so rows with
                            // different times on the same day fall into one group. The "/" in the
                            // pattern is replaced by the current culture's date separator, so the
                            // key text follows the device culture.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.Tarih.Date.ToString("dd/MM/yyyy")).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                // The Satır shown for a date group is the same formatted text used
                                // for matching, so the list displays the day without a time.
                                lst.Satır = AlacakVerecekGelen.Tarih.Date.ToString("dd/MM/yyyy");
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.Tarih.Date.ToString("dd/MM/yyyy")).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.Tarih.Date.ToString("dd/MM/yyyy")).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "Vade":

                            // Vade is compared as received. Unlike Tarih, it is not reformatted
                            // before use as a key.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.Vade).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.Vade;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.Vade).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.Vade).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "Cinsi":

                            // Same pattern keyed by Cinsi.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.Cinsi).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.Cinsi;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.Cinsi).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.Cinsi).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "CariCinsi":

                            // Same pattern keyed by CariCinsi.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.CariCinsi).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.CariCinsi;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.CariCinsi).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.CariCinsi).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "KarşıHesapCinsi":

                            // Same pattern keyed by KarşıHesapCinsi.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapCinsi).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.KarşıHesapCinsi;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapCinsi).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.KarşıHesapCinsi).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "EvrakSeri":

                            // Same pattern keyed by EvrakSeri.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.EvrakSeri).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.EvrakSeri;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.EvrakSeri).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.EvrakSeri).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "EvrakSıra":

                            // EvrakSıra is turned into text with ToString, because Satır holds
                            // text. Matching and the shown key therefore use the same string.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.EvrakSıra.ToString()).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.EvrakSıra.ToString();
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.EvrakSıra.ToString()).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.EvrakSıra.ToString()).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;
                        case "GIBFaturaNo":

                            // Grouping by GIBFaturaNo. Rows without a number share one entry when
                            // their value is null.
                            if (List.Where(x => x.Satır == AlacakVerecekGelen.GIBFaturaNo).FirstOrDefault() == null)
                            {
                                AlacakVerecek lst = new AlacakVerecek();
                                lst.Satır = AlacakVerecekGelen.GIBFaturaNo;
                                lst.Borç = AlacakVerecekGelen.Borç;
                                lst.Alacak = AlacakVerecekGelen.Alacak;
                                List.Add(lst);
                            }
                            else
                            {
                                List.Where(x => x.Satır == AlacakVerecekGelen.GIBFaturaNo).FirstOrDefault().Borç += AlacakVerecekGelen.Borç;
                                List.Where(x => x.Satır == AlacakVerecekGelen.GIBFaturaNo).FirstOrDefault().Alacak += AlacakVerecekGelen.Alacak;
                            }

                            break;

                    }
                }

                for (int i = 0; i < List.Count; i++)
                {
                    // The pattern "0,0.00" groups thousands and keeps two decimals, using the
                    // current culture's separators. With the invariant culture, 1234.5 prints as
                    // 1,234.50. Because the pattern has two integer zeros, 5 prints as 05.00.
                    List[i].Alacak_STR = String.Format("{0:0,0.00}", List[i].Alacak);
                    List[i].Borç_STR = String.Format("{0:0,0.00}", List[i].Borç);
                }
                // Clearing the source first makes the control drop its previous rows before it
                // takes the new list.
                Liste_Anagruplar.ItemsSource = null;
                Liste_Anagruplar.ItemsSource = List;

                // Reached only when every step above succeeded, so the loading dialog is closed
                // after the new rows are bound.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // Any failure ends here: no picker selection, no stored settings, a network or
                // HTTP error, or a reply that cannot be deserialized. ItemsSource is assigned only
                // at the end of the try block, so the list keeps its previous rows.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("UYARI", "Veritabanından bilgiler getirilemedi.", "TAMAM");
            }
        }
    }
}
