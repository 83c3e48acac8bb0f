/*
 * Base for the app's Android effects. On attach it finds the matching shared RoutingEffect of type
 * T on the element and passes it to the typed OnAttached, skipping the call when none is found.
 */
using SOLTALIX.App.Core.Ui.Extensions;

namespace SOLTALIX.App.Droid.Effects
{
    using Xamarin.Forms;
    using XamarinDroid = Xamarin.Forms.Platform.Android;

    public abstract class PlatformEffect<T> : XamarinDroid.PlatformEffect
        where T : RoutingEffect
    {
        protected override void OnAttached()
        {
            T effect = this.Element.GetEffect<T>();

            if (effect != null)
            {
                this.OnAttached(effect);
            }
        }

        protected abstract void OnAttached(T effect);

        public static void Initialize()
        {
        }
    }
}
