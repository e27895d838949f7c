// Stand-in for Syncfusion.Core.XForms (outside package), written for DranoTor from the app's callers.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined
    }

    public enum ViewPosition
    {
        Inside,
        Outside
    }

    /// <summary>
    /// A container around one input view with an optional trailing view beside it. Both are real
    /// children (column 0 and column 1 of an inner grid), so they inherit the binding context and
    /// are laid out and found like any other view.
    /// </summary>
    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty InputViewProperty =
            BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Place((View)o, (View)n, 0));

        public static readonly BindableProperty TrailingViewProperty =
            BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Place((View)o, (View)n, 1));

        /// <summary>
        /// Only stored in this stub: the trailing view always sits in column 1 of the inner grid,
        /// while Syncfusion's control places it outside the container when this is Outside.
        /// </summary>
        public static readonly BindableProperty TrailingViewPositionProperty =
            BindableProperty.Create(nameof(TrailingViewPosition), typeof(ViewPosition), typeof(SfTextInputLayout), ViewPosition.Inside);

        /// <summary>
        /// Only stored in this stub, so no filled or outlined container is drawn, unlike
        /// Syncfusion's control, which draws the chosen kind.
        /// </summary>
        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

        public static readonly BindableProperty ContainerBackgroundColorProperty =
            BindableProperty.Create(nameof(ContainerBackgroundColor), typeof(Color), typeof(SfTextInputLayout), Color.Default,
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).container.BackgroundColor = (Color)n);

        /// <summary>
        /// FocusedColor, UnfocusedColor and OutlineCornerRadius are only stored in this stub;
        /// Syncfusion's control colors and rounds its border with them.
        /// </summary>
        public static readonly BindableProperty FocusedColorProperty =
            BindableProperty.Create(nameof(FocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty UnfocusedColorProperty =
            BindableProperty.Create(nameof(UnfocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty OutlineCornerRadiusProperty =
            BindableProperty.Create(nameof(OutlineCornerRadius), typeof(double), typeof(SfTextInputLayout), 0d);

        public static readonly BindableProperty InputViewPaddingProperty =
            BindableProperty.Create(nameof(InputViewPadding), typeof(Thickness), typeof(SfTextInputLayout), default(Thickness),
                propertyChanged: (b, o, n) => ((SfTextInputLayout)b).container.Padding = (Thickness)n);

        readonly Grid container;

        public SfTextInputLayout()
        {
            container = new Grid
            {
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Content = container;
        }

        public View InputView
        {
            get => (View)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        public View TrailingView
        {
            get => (View)GetValue(TrailingViewProperty);
            set => SetValue(TrailingViewProperty, value);
        }

        public ViewPosition TrailingViewPosition
        {
            get => (ViewPosition)GetValue(TrailingViewPositionProperty);
            set => SetValue(TrailingViewPositionProperty, value);
        }

        public ContainerType ContainerType
        {
            get => (ContainerType)GetValue(ContainerTypeProperty);
            set => SetValue(ContainerTypeProperty, value);
        }

        public Color ContainerBackgroundColor
        {
            get => (Color)GetValue(ContainerBackgroundColorProperty);
            set => SetValue(ContainerBackgroundColorProperty, value);
        }

        public Color FocusedColor
        {
            get => (Color)GetValue(FocusedColorProperty);
            set => SetValue(FocusedColorProperty, value);
        }

        public Color UnfocusedColor
        {
            get => (Color)GetValue(UnfocusedColorProperty);
            set => SetValue(UnfocusedColorProperty, value);
        }

        public double OutlineCornerRadius
        {
            get => (double)GetValue(OutlineCornerRadiusProperty);
            set => SetValue(OutlineCornerRadiusProperty, value);
        }

        public Thickness InputViewPadding
        {
            get => (Thickness)GetValue(InputViewPaddingProperty);
            set => SetValue(InputViewPaddingProperty, value);
        }

        void Place(View oldView, View newView, int column)
        {
            if (oldView != null)
                container.Children.Remove(oldView);
            if (newView != null)
                container.Children.Add(newView, column, 0);
        }
    }
}
