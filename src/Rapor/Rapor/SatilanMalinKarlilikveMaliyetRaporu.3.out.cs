/*
 * Sets the list view's row template so that each row is built through a ListViewItemTemplate
 * rooted at this page.
 */
namespace DranoTor.Rapor.Rapor
{
    public partial class SatilanMalinKarlilikveMaliyetRaporu : ContentPage
    {
        private void InitializeComponent()
        {
            var itemTemplate = new ListViewItemTemplate { root = this };
            listView.ItemTemplate = new DataTemplate(itemTemplate.LoadDataTemplate);
        }
    }
}
