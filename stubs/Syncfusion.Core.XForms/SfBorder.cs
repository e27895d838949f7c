// Stand-in for Syncfusion.Core.XForms (outside package), written for DranoTor from the app's callers.
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    /// <summary>A content view drawn with a border. Its content is a real child view.</summary>
    [ContentProperty(nameof(Content))]
    public class SfBorder : ContentView
    {
        /// <summary>Also set as an attached property on other views in XAML (<c>border:SfBorder.CornerRadius</c>).</summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfBorder), default(Thickness));

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfBorder), Color.Default);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfBorder), 0d);

        public Thickness CornerRadius
        {
            get => (Thickness)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }
    }
}
