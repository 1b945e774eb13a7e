/*
 * Adds four bindable properties to Entry: border colour, border thickness, corner radius and
 * padding. Each one is a static BindableProperty field plus a CLR wrapper that reads and writes
 * through GetValue and SetValue, so XAML, styles, bindings and code all see the same stored value.
 * The class keeps these values and applies none of them itself.
 */
using Xamarin.Forms;

namespace TellaVik.Controls
{
    /// <summary>
    /// Entry con borde, esquinas redondeadas y relleno; los renderers de cada plataforma los dibujan.
    /// </summary>
    public class StandardEntry : Entry
    {
        /// <summary>
        /// Defaults are a gray border one unit thick, square corners and zero padding; a property
        /// that is never set reads back these values.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(StandardEntry), Color.Gray);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(StandardEntry), 1);

        /// <summary>
        /// The default is written 0.0 so that its boxed type is double, matching the property type;
        /// BindableProperty.Create rejects a default whose type does not match, and an int 0 would
        /// not.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(StandardEntry), 0.0);

        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(StandardEntry), default(Thickness));

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }
    }
}
