/*
 * Builds the page at runtime. It first loads the page's XAML onto this instance, then looks up
 * each named element and stores it in a field. The lookups depend on the name scope that
 * LoadFromXaml creates, so the order cannot change. The elements cover entries for stock code,
 * stock name, batch and barcode, quantity, unit and unit price entries, add, clear and complete
 * buttons, and the stock list.
 */
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfDataGrid.XForms;
using System.Collections;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.Iade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SatinIade2
    {
        void __InitComponentRuntime()
        {
            // Must run first: it creates the controls and the name scope that every FindByName
            // call below searches.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SatinIade2));
            // Each string must match an x:Name in the XAML exactly. Renaming one side without the
            // other breaks that field's lookup.
            EntryStokKodu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "EntryStokKodu");
            BtnListele_StokKodu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "BtnListele_StokKodu");
            EntryStokAdi = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "EntryStokAdi");
            BtnListele_StokAdi = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "BtnListele_StokAdi");
            EntryParti = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "EntryParti");
            BtnListele_Parti = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "BtnListele_Parti");
            EntryBarkodu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "EntryBarkodu");
            // The numbered borders are found by name like the other controls, so their numbers
            // must match the XAML names.
            border3 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Border.SfBorder>(this, "border3");
            Entry_Miktar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "Entry_Miktar");
            border2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Border.SfBorder>(this, "border2");
            PckrBirim = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "PckrBirim");
            Entry_Brm_Fiyat = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "Entry_Brm_Fiyat");
            Btn_Ekle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Ekle");
            border5 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Border.SfBorder>(this, "border5");
            border6 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Border.SfBorder>(this, "border6");
            // The stock list, which the page's other code fills with the lines entered so far.
            Liste_stoklar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "Liste_stoklar");
            Btn_Temizle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Temizle");
            Btn_Tamamla = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.Buttons.SfButton>(this, "Btn_Tamamla");
        }
    }
}
