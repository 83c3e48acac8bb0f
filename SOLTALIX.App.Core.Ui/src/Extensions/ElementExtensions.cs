using System.Linq;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Extensions
{
    public static class ElementExtensions
    {
        /// <summary>
        /// The first behaviour of type T attached to the element, or null.
        /// </summary>
        public static T GetBehavior<T>(this VisualElement element) where T : Behavior
        {
            return element.Behaviors.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The first effect of type T added to the element, or null.
        /// </summary>
        public static T GetEffect<T>(this Element element) where T : Effect
        {
            return element.Effects.OfType<T>().FirstOrDefault();
        }
    }
}
