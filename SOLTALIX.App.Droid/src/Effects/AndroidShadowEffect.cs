/*
 * Sets Android elevation from the shared shadow effect's Size, which the platform uses to draw a
 * shadow. The elevation goes on the native control or, if there is none, on the container.
 */
using System;
using SOLTALIX.App.Core.Ui.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ShadowEffect = SOLTALIX.App.Core.Ui.Effects.ShadowEffect;
using SOLTALIX.App.Droid.Effects;

[assembly: ExportEffect(typeof(AndroidShadowEffect), nameof(ShadowEffect))]
namespace SOLTALIX.App.Droid.Effects
{
    public class AndroidShadowEffect : PlatformEffect<ShadowEffect>
    {
        protected override void OnAttached(ShadowEffect effect)
        {
            try
            {
                if (Control == null)
                {
                    Container.Elevation = effect.Size;
                }
                else
                {
                    Control.Elevation = effect.Size;
                }
            }
            catch(Exception)
            {
            }
        }

        protected override void OnDetached()
        {
            // Only the control's elevation is reset; an elevation set on the container in
            // OnAttached stays.
            if (Control != null)
            {
                Control.Elevation = 0;
            }
        }
    }
}
