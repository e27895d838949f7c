using Rg.Plugins.Popup.Pages;

namespace DranoTor.SatinAlma.VerilenSiparis
{
    /// <summary>
    /// Quick-access popup that the other version of SiparisUrunEkleme's star handler opens.
    /// </summary>
    public class HizliErisimPopUp : PopupPage
    {
    }
}
