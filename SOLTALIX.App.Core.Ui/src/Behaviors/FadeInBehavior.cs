/*
 * Keeps an attached view's visibility in step with the bindable Show flag. Showing makes the view
 * visible and animates its opacity up to 1. Hiding makes it invisible at once with opacity 0. On
 * attach, the view takes its start state straight from Show. The behaviour copies the view's
 * binding context and follows its changes, so a binding on Show resolves against the view's data.
 * The view reference is held only between attach and detach.
 */
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Behaviors
{
    /// <summary>
    /// Fades the view in when Show becomes true and hides it when Show becomes false. Show can be
    /// bound: the behaviour takes the view's binding context.
    /// </summary>
    public class FadeInBehavior : Behavior<VisualElement>
    {
        /// <summary>
        /// Length of the fade-in in milliseconds, passed to FadeTo.
        /// </summary>
        private const uint FadeLength = 250;

        public static readonly BindableProperty ShowProperty =
            BindableProperty.Create(nameof(Show), typeof(bool), typeof(FadeInBehavior), false, propertyChanged: OnShowChanged);

        private VisualElement _element;

        public bool Show
        {
            get => (bool)GetValue(ShowProperty);
            set => SetValue(ShowProperty, value);
        }

        protected override void OnAttachedTo(VisualElement element)
        {
            base.OnAttachedTo(element);
            _element = element;
            // Sets the start state without animation, so a view attached with Show already true
            // appears at full opacity at once.
            element.IsVisible = Show;
            element.Opacity = Show ? 1 : 0;
            // A behaviour does not get its view's binding context on its own; copying it here lets
            // a binding on Show resolve.
            BindingContext = element.BindingContext;
            element.BindingContextChanged += OnElementBindingContextChanged;
        }

        protected override void OnDetachingFrom(VisualElement element)
        {
            element.BindingContextChanged -= OnElementBindingContextChanged;
            BindingContext = null;
            _element = null;
            base.OnDetachingFrom(element);
        }

        private void OnElementBindingContextChanged(object sender, System.EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        private static async void OnShowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // _element is null before attach and after detach; a change of Show then only stores
            // the value, and the next attach applies it.
            var element = ((FadeInBehavior)bindable)._element;
            if (element == null)
                return;

            if ((bool)newValue)
            {
                element.IsVisible = true;
                // Opacity starts where it is, which is 0 after a hide, so the view fades in over
                // FadeLength.
                await element.FadeTo(1, FadeLength);
            }
            else
            {
                // Hiding is immediate; setting opacity to 0 makes the next show fade in from
                // nothing.
                element.IsVisible = false;
                element.Opacity = 0;
            }
        }
    }
}
