using SOLTALIX.App.Core.Ui.Effects;
using SOLTALIX.App.Core.Ui.Extensions;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// An image recoloured to TintColor through the ImageTintEffect; without a tint colour it shows
    /// as it is.
    /// </summary>
    public class TintedImage : Image
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(TintedImage), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((TintedImage)bindable).UpdateTint());

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        private void UpdateTint()
        {
            var effect = this.GetEffect<ImageTintEffect>();
            if (TintColor == Color.Default)
            {
                if (effect != null)
                    Effects.Remove(effect);
                return;
            }

            if (effect == null)
            {
                Effects.Add(new ImageTintEffect { TintColor = TintColor });
            }
            else
            {
                // The platform effect reads the colour again when TintColor changes.
                effect.TintColor = TintColor;
            }
        }
    }
}
