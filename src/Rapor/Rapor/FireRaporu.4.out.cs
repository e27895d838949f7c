/*
 * Builds the page, attaches the search-box text-change handler and the fetch-button click handler,
 * and makes the quick-access view clickable so that a tap calls Anasayfa.Instance.Action_triggered
 * with this page as the sender and null event args.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class FireRaporu : ContentPage
    {
        public FireRaporu()
        {
            InitializeComponent();
            filterText.TextChanged += SearchBar_TextChanged;
            BtnGetir.Clicked += BtnGetir_Clicked;
            HizliErisim.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { Anasayfa.Instance.Action_triggered(sender: this, args: null); }) });
         
        }
    }
}
