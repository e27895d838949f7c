/*
 * Builds the list view's row template. Its loader gets the page's nested layout elements, from the
 * list view out to the page itself, as parent values and creates rows lazily through LoadTemplate.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class SarfRaporu : Xamarin.Forms.ContentPage
    {
        private void InitializeComponent()
        {
            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ListViewItemTemplate
            {
                parentValues = new object[] { itemTemplate, listView, border9, reportGrid, horizontalScroll, reportContainer, innerStack, contentStack, contentScroll, rootGrid, pageScroll, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;
        }
    }
}
