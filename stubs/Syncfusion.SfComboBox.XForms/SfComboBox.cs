// Stand-in for Syncfusion.SfComboBox.XForms (outside package), written for DranoTor from the app's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public enum SuggestionMode
    {
        /// <summary>
        /// Only StartsWith exists in this stub; Syncfusion's SuggestionMode has more members, such
        /// as Contains and EndsWith.
        /// </summary>
        StartsWith
    }

    /// <summary>
    /// A drop-down list of ComboBoxSource's items. Choose an item as a user would by setting
    /// SelectedIndex: SelectedValue follows and SelectionChanged is raised. -1 clears the choice;
    /// an index outside the list throws ArgumentException. A new ComboBoxSource clears it too.
    /// </summary>
    public class SfComboBox : View
    {
        public static readonly BindableProperty ComboBoxSourceProperty =
            BindableProperty.Create(nameof(ComboBoxSource), typeof(IEnumerable), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSourceChanged());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfComboBox), -1, BindingMode.TwoWay,
                validateValue: (b, v) => (int)v >= -1 && (int)v < ((SfComboBox)b).Items().Count,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedIndexChanged());

        static readonly BindablePropertyKey SelectedValuePropertyKey =
            BindableProperty.CreateReadOnly(nameof(SelectedValue), typeof(object), typeof(SfComboBox), null);

        public static readonly BindableProperty SelectedValueProperty = SelectedValuePropertyKey.BindableProperty;

        /// <summary>
        /// AllowFiltering, IsEditableMode and SuggestionMode are only stored in this stub, and
        /// nothing reads them; Syncfusion's control filters its drop-down on typed text.
        /// </summary>
        public static readonly BindableProperty AllowFilteringProperty =
            BindableProperty.Create(nameof(AllowFiltering), typeof(bool), typeof(SfComboBox), false);

        public static readonly BindableProperty IsEditableModeProperty =
            BindableProperty.Create(nameof(IsEditableMode), typeof(bool), typeof(SfComboBox), false);

        public static readonly BindableProperty SuggestionModeProperty =
            BindableProperty.Create(nameof(SuggestionMode), typeof(SuggestionMode), typeof(SfComboBox), SuggestionMode.StartsWith);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ComboBoxSource
        {
            get => (IEnumerable)GetValue(ComboBoxSourceProperty);
            set => SetValue(ComboBoxSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>The item at SelectedIndex, or null.</summary>
        public object SelectedValue => GetValue(SelectedValueProperty);

        public bool AllowFiltering
        {
            get => (bool)GetValue(AllowFilteringProperty);
            set => SetValue(AllowFilteringProperty, value);
        }

        public bool IsEditableMode
        {
            get => (bool)GetValue(IsEditableModeProperty);
            set => SetValue(IsEditableModeProperty, value);
        }

        public SuggestionMode SuggestionMode
        {
            get => (SuggestionMode)GetValue(SuggestionModeProperty);
            set => SetValue(SuggestionModeProperty, value);
        }

        void OnSourceChanged()
        {
            // A new list drops the old choice.
            if (SelectedIndex == -1)
                SetValue(SelectedValuePropertyKey, null);
            else
                SelectedIndex = -1;
        }

        void OnSelectedIndexChanged()
        {
            SetValue(SelectedValuePropertyKey, SelectedIndex == -1 ? null : Items()[SelectedIndex]);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        List<object> Items() => ComboBoxSource?.Cast<object>().ToList() ?? new List<object>();
    }

    public class SelectionChangedEventArgs : EventArgs
    {
    }

    /// <summary>An item with a text.</summary>
    public class ComboBoxItem
    {
        public string Text { get; set; }
    }
}
