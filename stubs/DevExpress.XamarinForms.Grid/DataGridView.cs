// Stand-in for the DevExpress data grid (package not served here): the members the app's XAML and
// code use. It holds its items and, in Auto mode, a column for each public property of the items.
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace DevExpress.XamarinForms.DataGrid
{
    public enum AutoGenerateColumnsMode { None, Auto }

    public enum GridSortMode { None, Single, Multiple }

    public class GridColumn : BindableObject
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public GridLength Width { get; set; } = GridLength.Auto;
        public bool IsVisible { get; set; } = true;
    }

    public class DataGridView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(DataGridView),
            propertyChanged: (grid, before, after) => ((DataGridView)grid).GenerateColumns());

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
        public AutoGenerateColumnsMode AutoGenerateColumnsMode { get; set; }
        public GridSortMode SortMode { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool AllowVirtualHorizontalScrolling { get; set; }

        /// <summary>Shows the items again, as they are now.</summary>
        public void RefreshData() => OnPropertyChanged(nameof(ItemsSource));

        void GenerateColumns()
        {
            if (AutoGenerateColumnsMode != AutoGenerateColumnsMode.Auto)
                return;
            Columns.Clear();
            var type = (ItemsSource as IEnumerable)?.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))?.GetGenericArguments()[0];
            foreach (var property in type?.GetProperties() ?? new System.Reflection.PropertyInfo[0])
                Columns.Add(new GridColumn { FieldName = property.Name, Caption = property.Name });
        }
    }
}
