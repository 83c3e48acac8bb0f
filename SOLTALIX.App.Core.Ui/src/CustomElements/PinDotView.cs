/*
 * A BoxView drawn as one round PIN dot. Both bindable properties send their changes to
 * UpdateColor, which uses DotColor as is when Filled and with its alpha scaled down otherwise. The
 * corner radius is worked out again on every layout pass, so the box stays a circle at any size.
 */
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.CustomElements
{
    /// <summary>
    /// One dot of the PIN display: a round dot in DotColor, faint until Filled.
    /// </summary>
    public class PinDotView : BoxView
    {
        /// <summary>
        /// Factor given to MultiplyAlpha: an opaque DotColor becomes alpha 0.2 while the dot is
        /// empty.
        /// </summary>
        private const double EmptyDotAlpha = 0.2;

        public static readonly BindableProperty FilledProperty =
            BindableProperty.Create(nameof(Filled), typeof(bool), typeof(PinDotView), false, propertyChanged: OnLookChanged);

        public static readonly BindableProperty DotColorProperty =
            BindableProperty.Create(nameof(DotColor), typeof(Color), typeof(PinDotView), Color.Black, propertyChanged: OnLookChanged);

        public PinDotView()
        {
            // Applies the defaults (black, not filled) at construction, because propertyChanged
            // fires only when a value actually changes.
            UpdateColor();
        }

        public bool Filled
        {
            get => (bool)GetValue(FilledProperty);
            set => SetValue(FilledProperty, value);
        }

        public Color DotColor
        {
            get => (Color)GetValue(DotColorProperty);
            set => SetValue(DotColorProperty, value);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Half the shorter side makes a circle from a square box, e.g. 12 by 12 gives radius
            // 6; a box that is not square becomes a pill.
            CornerRadius = new CornerRadius(System.Math.Min(width, height) / 2);
        }

        private static void OnLookChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((PinDotView)bindable).UpdateColor();
        }

        private void UpdateColor()
        {
            Color = Filled ? DotColor : DotColor.MultiplyAlpha(EmptyDotAlpha);
        }
    }
}
