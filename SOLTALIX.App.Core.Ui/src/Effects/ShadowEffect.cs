using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Effects
{
    /// <summary>
    /// A shadow under the view; Size is its elevation.
    /// </summary>
    public class ShadowEffect : RoutingEffect
    {
        public ShadowEffect() : base(EffectNames.Of(nameof(ShadowEffect)))
        {
        }

        public float Size { get; set; }
    }
}
