/*
 * Sets up the list view's row template and handles two events: a quick-access tap and a change to
 * the filter text. Both handlers catch any exception and turn it into a structError record, which
 * is awaited through Hata.LogException and never rethrown, so the page keeps running.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class GunlukUretim : ContentPage
    {
        public GunlukUretim()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The loader is given the list view, border9, tableGrid and the page as parent values.
        /// Rows are then built on demand through LoadDataTemplate rather than all at once here.
        /// </summary>
        private void InitializeComponent()
        {
            var itemTemplateLoader = new ItemTemplateLoader
            {
                parentValues = new object[] { listView, border9, tableGrid, this },
                root = this
            };
            listView.ItemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
        }

        async void TapGestureRecognizer_Tapped_HizliErisim(object sender, System.EventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                // The record holds the exception message and source, with LineNumber fixed at 0.
                // The host name falls back to "Anonymous" when Dtbs.MyUserName is null.
                var objError = new structError
                {
                    MessageError = ex.Message,
                    PermissionSourceCode = ex.Source,
                    LineNumber = 0,
                    MethodName = "GunlukUretim::TapGestureRecognizer_Tapped_HizliErisim(object sender, System.EventArgs e)",
                    PermmisionHostName = Dtbs.MyUserName != null ? Dtbs.MyUserName : "Anonymous"
                };
                await Hata.LogException(objError);
            }
        }
        async void OnFilterTextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Runs Filter again with the current search text on every change; if it fails, the
                // error is logged and the user sees nothing.
                await Filter(filterText.Text);
            }
            catch (Exception ex)
            {
                var objError = new structError
                {
                    MessageError = ex.Message,
                    PermissionSourceCode = ex.Source,
                    LineNumber = 0,
                    MethodName = "GunlukUretim::OnFilterTextChanged(object sender, System.EventArgs e)",
                    PermmisionHostName = Dtbs.MyUserName != null ? Dtbs.MyUserName : "Anonymous"
                };
                await Hata.LogException(objError);
            }
        }
    }
}
