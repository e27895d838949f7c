/*
 * Connects the page to its XAML layout at runtime: the markup is loaded into this page's element
 * tree, then each named element is looked up in the page's name scope and stored in a field of the
 * same name. The elements are a DatePicker inside a text input layout, several Entry boxes (most
 * followed by an SfButton), a quantity Entry, a unit Picker, SfBorder frames, a ListView and
 * action buttons. Code that uses these fields relies on this method having assigned them first.
 */
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ComboBox;
using Syncfusion.Data;
namespace DranoTor.Stok
{
    public partial class MOBIL_Stok_StokSayim : ContentPage
    {
        /// <summary>
        /// Runs the XAML load, then wires every named control to its field, one lookup per element.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Must come before every FindByName call, because loading the XAML is what builds the
            // elements and registers their x:Name values; a lookup run earlier would find nothing.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml<MOBIL_Stok_StokSayim>(this, typeof(MOBIL_Stok_StokSayim));
            // The string must match the x:Name in the markup exactly, and the generic type must
            // match the element's actual type; a name that is not in the markup leaves the field
            // null.
            this.HizliErisim = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Image>((Xamarin.Forms.Element) this, "HizliErisim");
            this.Tarihilk = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.TextInputLayout.SfTextInputLayout>((Xamarin.Forms.Element) this, "Tarihilk");
            this.PickerTarihilk = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.DatePicker>((Xamarin.Forms.Element) this, "PickerTarihilk");
            this.EntryDepo = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Entry>((Xamarin.Forms.Element) this, "EntryDepo");
            this.BtnListele_Depo = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element) this, "BtnListele_Depo");
            this.EntryStokKodu = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Entry>((Xamarin.Forms.Element) this, "EntryStokKodu");
            this.BtnListele_StokKodu = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element) this, "BtnListele_StokKodu");
            this.EntryStokAdi = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Entry>((Xamarin.Forms.Element) this, "EntryStokAdi");
            this.BtnListele_StokAdi = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element) this, "BtnListele_StokAdi");
            this.EntryParti = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Entry>((Xamarin.Forms.Element) this, "EntryParti");
            this.BtnListele_Parti = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element) this, "BtnListele_Parti");
            this.EntryBarkodu = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Entry>((Xamarin.Forms.Element) this, "EntryBarkodu");
            // The SfBorder frames are fetched like any other named element, so the page's code can
            // reach their properties directly.
            this.border1 = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Border.SfBorder>((Xamarin.Forms.Element) this, "border1");
            this.EntryMiktar = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Entry>((Xamarin.Forms.Element) this, "EntryMiktar");
            this.border2 = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Border.SfBorder>((Xamarin.Forms.Element) this, "border2");
            this.PckrBirim = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.Picker>((Xamarin.Forms.Element) this, "PckrBirim");
            // Btn_temizle here and Btn_Temizle further down differ only in letter case; name
            // lookup is case-sensitive, so these are two separate elements.
            this.Btn_temizle = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element) this, "Btn_temizle");
            this.Btn_Ekle = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element) this, "Btn_Ekle");
            this.border3 = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Border.SfBorder>((Xamarin.Forms.Element) this, "border3");
            this.border4 = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Border.SfBorder>((Xamarin.Forms.Element) this, "border4");
            // The list of counts is taken as a plain ListView.
            this.Liste_Sayimlar = Xamarin.Forms.NameScopeExtensions.FindByName<Xamarin.Forms.ListView>((Xamarin.Forms.Element) this, "Liste_Sayimlar");
            this.Btn_Temizle = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element) this, "Btn_Temizle");
            this.Btn_Kaydet = Xamarin.Forms.NameScopeExtensions.FindByName<Syncfusion.XForms.Buttons.SfButton>((Xamarin.Forms.Element) this, "Btn_Kaydet");
        }
    }
}
