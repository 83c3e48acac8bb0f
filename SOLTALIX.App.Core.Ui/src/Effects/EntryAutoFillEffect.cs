using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Effects
{
    /// <summary>
    /// Tells the platform's autofill service what an entry holds.
    /// </summary>
    public class EntryAutoFillEffect : RoutingEffect
    {
        public enum EntryType
        {
            Username,
            Password
        }

        public EntryAutoFillEffect() : base(EffectNames.Of(nameof(EntryAutoFillEffect)))
        {
        }

        public EntryType Type { get; set; }
    }
}
