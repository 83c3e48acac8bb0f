/*
 * Tints an Android ImageView with the shared effect's TintColor. It reapplies the tint whenever
 * the element's source or tint colour changes.
 */
using System;
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Effects;
using SOLTALIX.App.Core.Ui.Extensions;
using Xamarin.Forms.Platform.Android;
using EB_ImageTintEffect = SOLTALIX.App.Core.Ui.Effects.ImageTintEffect;
using Android.Graphics;

[assembly: Xamarin.Forms.ExportEffect(typeof(SOLTALIX.App.Droid.Effects.AndroidImageTintEffect), nameof(EB_ImageTintEffect))]
namespace SOLTALIX.App.Droid.Effects
{
    public class AndroidImageTintEffect : PlatformEffect<EB_ImageTintEffect>
    {
        public AndroidImageTintEffect()
        {
        }

        protected override void OnAttached(EB_ImageTintEffect effect)
        {
            try
            {
                // Controls that are not ImageViews are left untouched.
                if (!(Control is Android.Widget.ImageView)) return;

                var control = (Android.Widget.ImageView)Control;
                // SrcIn keeps the image's alpha shape and replaces its colours with the tint, so
                // an opaque icon becomes a solid TintColor silhouette.
                control.SetColorFilter(new PorterDuffColorFilter(effect.TintColor.ToAndroid(), PorterDuff.Mode.SrcIn));
            }
            catch (Exception)
            {
            }
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            // Reapplies the tint by calling the effect-taking OnAttached again with the effect
            // looked up on the element, so a new image or a new colour is tinted too.
            if (args.PropertyName == "Source" || args.PropertyName == "ImageSource" || args.PropertyName == "TintColor")
            {
                OnAttached(Element.GetEffect<Core.Ui.Effects.ImageTintEffect>());
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
