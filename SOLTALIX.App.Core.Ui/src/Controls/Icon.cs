/*
 * A label-based button that shows one glyph of the "Material" font, centred. Its text follows
 * Glyph and its font size follows Size, both through property-changed callbacks. When Color is
 * left at Color.Default, the text colour follows the "Primary" dynamic resource; any other Color
 * is applied directly. Being a LabelButton, a tap runs Command.
 */
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// A glyph of the Material icon font, in Color (the app's primary colour unless set) at Size;
    /// tapping it runs Command.
    /// </summary>
    public class Icon : LabelButton
    {
        private const string PrimaryColorKey = "Primary";

        public static readonly BindableProperty GlyphProperty =
            BindableProperty.Create(nameof(Glyph), typeof(string), typeof(Icon),
                propertyChanged: (bindable, oldValue, newValue) => ((Icon)bindable).Text = (string)newValue);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Icon), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((Icon)bindable).UpdateTextColor());

        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(double), typeof(Icon), 24d,
                propertyChanged: (bindable, oldValue, newValue) => ((Icon)bindable).FontSize = (double)newValue);

        public Icon()
        {
            FontFamily = "Material";
            // Callbacks fire only on a change, so the default size of 24 is copied here.
            FontSize = Size;
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
            // Color starts at Color.Default and its callback has not run, so this call links the
            // primary colour resource.
            UpdateTextColor();
        }

        public string Glyph
        {
            get => (string)GetValue(GlyphProperty);
            set => SetValue(GlyphProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double Size
        {
            get => (double)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        private void UpdateTextColor()
        {
            // Color.Default means no colour was set, and it falls back to the resource so the icon
            // follows later changes of "Primary".
            if (Color == Color.Default)
                SetDynamicResource(TextColorProperty, PrimaryColorKey);
            else
                TextColor = Color;
        }
    }
}
