/*
 * Subclasses the Xamarin.Forms Picker with an empty constructor, adding no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor
{
    public class XPicker : Picker
    {
        public XPicker()
        {

        }
    }
}
