using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Effects
{
    /// <summary>
    /// Recolours an image to TintColor, keeping its transparency.
    /// </summary>
    public class ImageTintEffect : RoutingEffect
    {
        public ImageTintEffect() : base(EffectNames.Of(nameof(ImageTintEffect)))
        {
        }

        public Color TintColor { get; set; }
    }
}
