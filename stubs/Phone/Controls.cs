// The phone's renderers for the controls of packages that the app brings (editors, popups, signature pads).
using System;
using System.Collections;
using System.Linq;
using DevExpress.XamarinForms.DataGrid;
using Xamarin.Forms;

namespace Phone
{
    public sealed partial class Phone
    {
        static object OpenPopup => null;

        static bool Dismissed() => false;

        static string Describe(Element element, string name) => element switch
        {
            DataGridView grid => $"grid{name}: " + string.Join(" | ", grid.Columns.Where(c => c.IsVisible).Select(c => c.Caption))
                + string.Concat(((grid.ItemsSource as IEnumerable) ?? new object[0]).Cast<object>().Select((item, i) => $"\n  [{i}] "
                    + string.Join(" | ", grid.Columns.Where(c => c.IsVisible).Select(c => item.GetType().GetProperty(c.FieldName)?.GetValue(item))))),
            _ => null,
        };

        static void Typed(Element element, string text) => throw new ArgumentException("can't type into that");

        static void Picked(Element element, string item) => throw new ArgumentException("can't pick from that");

        static void Dated(Element element, DateTime date) => throw new ArgumentException("that takes no date");

        static void Timed(Element element, TimeSpan time) => throw new ArgumentException("that takes no time");

        static void Sign(Element element) => throw new ArgumentException("that is no signature pad");
    }
}
