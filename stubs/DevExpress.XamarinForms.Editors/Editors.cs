// Stand-in for the DevExpress.XamarinForms.Editors package (not served here): the editors and the
// members that the app's XAML and code use. A combo box really holds its items and selection, the
// date, time, text and number editors really hold their values.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/xamarin/2014/forms/editors", "DevExpress.XamarinForms.Editors")]

namespace DevExpress.XamarinForms.Editors
{
    public enum FilterMode { StartsWith, EndsWith, Contains }

    /// <summary>What every editor shows around its value.</summary>
    public abstract class EditBase : View
    {
        public string LabelText { get; set; }
        public string PlaceholderText { get; set; }
        public Color TextColor { get; set; }
        public Color PlaceholderColor { get; set; }
        public Color BorderColor { get; set; }
        public double BorderThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }
    }

    public class ComboBoxEdit : EditBase
    {
        // New items keep the selected item (a page clears it itself); only its index follows the new list.
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ComboBoxEdit),
            propertyChanged: (combo, before, after) => ((ComboBoxEdit)combo).Reindex());

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ComboBoxEdit), -1,
            BindingMode.TwoWay, propertyChanged: (combo, before, after) => ((ComboBoxEdit)combo).Select(((ComboBoxEdit)combo).Items.ElementAtOrDefault((int)after)));

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ComboBoxEdit), null,
            BindingMode.TwoWay, propertyChanged: (combo, before, after) => ((ComboBoxEdit)combo).Select(after));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>The ValueMember property of the selected item, or the item itself.</summary>
        public object SelectedValue => SelectedItem == null || string.IsNullOrEmpty(ValueMember) ? SelectedItem
            : SelectedItem.GetType().GetProperty(ValueMember)?.GetValue(SelectedItem);

        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        /// <summary>
        /// These filter settings are only stored and the item list is never narrowed here, while
        /// the DevExpress combo box filters its items by the typed text when IsFilterEnabled is
        /// true.
        /// </summary>
        public bool IsFilterEnabled { get; set; }
        public FilterMode FilterMode { get; set; }
        public StringComparison FilterComparisonType { get; set; }

        public event EventHandler SelectionChanged;

        System.Collections.Generic.List<object> Items => ItemsSource?.Cast<object>().ToList() ?? new System.Collections.Generic.List<object>();

        /// <summary>The item as the list shows it: its DisplayMember property, or its text.</summary>
        public string DisplayText(object item) => item == null ? null : string.IsNullOrEmpty(DisplayMember) ? item.ToString()
            : item.GetType().GetProperty(DisplayMember)?.GetValue(item)?.ToString();

        bool selecting;

        void Reindex()
        {
            selecting = true;
            SelectedIndex = Items.IndexOf(SelectedItem);
            selecting = false;
        }

        // Index and item always agree; an item that isn't in the list is no selection.
        void Select(object item)
        {
            if (selecting)
                return;
            var index = Items.IndexOf(item);
            var changed = index != SelectedIndex || !Equals(index < 0 ? null : item, SelectedItem);
            selecting = true;
            SelectedIndex = index;
            SelectedItem = index < 0 ? null : item;
            selecting = false;
            if (changed)
                SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DateEdit : EditBase
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(DateEdit), null, BindingMode.TwoWay);
        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(nameof(MinDate), typeof(DateTime), typeof(DateEdit), DateTime.MinValue);
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(nameof(MaxDate), typeof(DateTime), typeof(DateEdit), DateTime.MaxValue);

        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public DateTime MinDate
        {
            get => (DateTime)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        public DateTime MaxDate
        {
            get => (DateTime)GetValue(MaxDateProperty);
            set => SetValue(MaxDateProperty, value);
        }

        public string DisplayFormat { get; set; }
    }

    public class TimeEdit : EditBase
    {
        public DateTime? Time { get; set; }
    }

    public class MultilineEdit : EditBase
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MultilineEdit), null, BindingMode.TwoWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public int MinLineCount { get; set; }
        public int MaxCharacterCount { get; set; }
    }

    public class NumericEdit : EditBase
    {
        public decimal? Value { get; set; }
        public decimal? MinValue { get; set; }
        public decimal? MaxValue { get; set; }
        public string DisplayFormat { get; set; }
        public bool IsUpDownIconVisible { get; set; }
        public bool SelectValueOnFocus { get; set; }
    }
}
