// Stand-in for Syncfusion.SfListView.XForms (outside package), written for DranoTor from the app's callers.
using System;

namespace Syncfusion.ListView.XForms
{
    /// <summary>The item a list view row was tapped on.</summary>
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }
}
