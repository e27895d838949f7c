/*
 * Blanks the stock name, code, unit and unit price of the first record returned by
 * VerileriGetirAsync: it reloads that record by its ID, empties those four fields and saves it
 * back.
 */
using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    public partial class PlanliMalKabul3 : ContentPage
    {
        async void VeritabaniTemizle()
        {
            List<Ayar> ayar = await App.Database.VerileriGetirAsync();
            // First() throws if VerileriGetirAsync returns no records; because the method is async
            // void, callers cannot await it or catch that exception.
            var kaydedilecek_veri = await App.Database.IDileGetirAsync(ayar.First().ID);
            kaydedilecek_veri.StokAdi = "";
            kaydedilecek_veri.StokKodu = "";
            kaydedilecek_veri.Birim = "";
            kaydedilecek_veri.BirimFiyati = "";
            await App.Database.KaydetAsync(kaydedilecek_veri);
        }
    }
}
