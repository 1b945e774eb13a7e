// The phone's renderers for the controls of packages that the app brings: DevExpress editors and
// grid, Xamarin.CommunityToolkit popups and SignaturePad.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using SignaturePad.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Phone
{
    public sealed partial class Phone
    {
        BasePopup popup;

        object OpenPopup => popup;

        void Show(BasePopup shown)
        {
            popup = shown;
            shown.Dismissed += (sender, e) => popup = popup == sender ? null : popup;
        }

        /// <summary>Back closes an open popup as a tap outside it would.</summary>
        bool Dismissed()
        {
            if (popup == null)
                return false;
            popup.LightDismiss();
            return true;
        }

        static string Describe(Element element, string name) => element switch
        {
            ComboBoxEdit combo => $"combo{name}: {combo.DisplayText(combo.SelectedItem)}  {{{string.Join(" | ", (combo.ItemsSource ?? new object[0]).Cast<object>().Select(combo.DisplayText))}}}"
                + (combo.LabelText == null ? "" : $"  ({combo.LabelText})"),
            DateEdit date => $"date{name}: {date.Date:yyyy-MM-dd}",
            TimeEdit time => $"time{name}: {time.Time:HH:mm}",
            MultilineEdit text => $"entry{name}: {text.Text}" + (text.LabelText == null ? "" : $"  ({text.LabelText})"),
            NumericEdit number => $"number{name}: {number.Value}",
            SignaturePadView pad => $"signature{name}: {(pad.IsBlank ? "blank" : "signed")}  ({pad.CaptionText})",
            DataGridView grid => $"grid{name}: " + string.Join(" | ", grid.Columns.Where(c => c.IsVisible).Select(c => c.Caption))
                + string.Concat(((grid.ItemsSource as IEnumerable) ?? new object[0]).Cast<object>().Select((item, i) => $"\n  [{i}] "
                    + string.Join(" | ", grid.Columns.Where(c => c.IsVisible).Select(c => item.GetType().GetProperty(c.FieldName)?.GetValue(item))))),
            _ => null,
        };

        static void Typed(Element element, string text)
        {
            switch (element)
            {
                case MultilineEdit multiline: multiline.Text = text; break;
                case NumericEdit number: number.Value = Read(text, t => decimal.Parse(t, CultureInfo.InvariantCulture)); break;
                default: throw new CommandException("can't type into that");
            }
        }

        static void Picked(Element element, string item)
        {
            if (!(element is ComboBoxEdit combo))
                throw new CommandException("can't pick from that");
            var items = (combo.ItemsSource ?? new object[0]).Cast<object>().ToList();
            var index = items.FindIndex(i => combo.DisplayText(i) == item);
            combo.SelectedIndex = index >= 0 ? index : int.TryParse(item, out var i) && i < items.Count ? i
                : throw new CommandException("the list has no " + item);
        }

        static void Dated(Element element, DateTime date)
        {
            if (!(element is DateEdit edit) || !edit.IsEnabled)
                throw new CommandException("that takes no date");
            edit.Date = date;
        }

        static void Timed(Element element, TimeSpan time)
        {
            if (!(element is TimeEdit edit))
                throw new CommandException("that takes no time");
            edit.Time = (edit.Time ?? DateTime.Today).Date + time;
        }

        /// <summary>A finger's stroke across the pad.</summary>
        static void Sign(Element element)
        {
            if (!(element is SignaturePadView pad))
                throw new CommandException("that is no signature pad");
            // Each call appends the same fixed five-point zigzag, where a real pad records the
            // points of the finger's path.
            pad.Strokes = pad.Strokes.Append(new[] { new Point(10, 60), new Point(40, 15), new Point(70, 60), new Point(100, 15), new Point(130, 60) }).ToList();
        }
    }
}
