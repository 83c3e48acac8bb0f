/*
 * Runs the shared long-pressed effect's command when the Android view is long-pressed. Attaching
 * subscribes a long-click handler on the native control, or on the container when there is no
 * control, and detaching removes it again. The _attached flag stops a second subscription or a
 * removal that never happened. The command receives the effect's command parameter and is skipped
 * when no command is set.
 */
using System;
using Android.Views;
using SOLTALIX.App.Core.Ui.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using LongPressedEffect = SOLTALIX.App.Core.Ui.Effects.LongPressedEffect;
using LongPressedEffectAndroid = SOLTALIX.App.Droid.Effects.AndroidLongPressedEffect;

[assembly: ResolutionGroupName("SOLTALIX")]
[assembly: ExportEffect(typeof(LongPressedEffectAndroid), nameof(LongPressedEffect))]
namespace SOLTALIX.App.Droid.Effects
{
    public class AndroidLongPressedEffect : PlatformEffect<LongPressedEffect>
    {
        /// <summary>
        /// True between a subscribing OnAttached and the matching OnDetached.
        /// </summary>
        bool _attached;

        public AndroidLongPressedEffect()
        {
        }

        protected override void OnAttached(LongPressedEffect effect)
        {
            if (!_attached)
            {
                if (Control != null)
                {
                    Control.LongClickable = true;
	                Control.LongClick += ControlLongClick;
                }
                else
                {
                    Container.LongClickable = true;
                    Container.LongClick += ControlLongClick;
                }

                _attached = true;
            }
        }

        void ControlLongClick(object sender, Android.Views.View.LongClickEventArgs e)
        {
            LongPressAction();
        }

        void LongPressAction()
        {
            Console.WriteLine("Invoking long click command");
            LongPressedEffect.GetCommand(Element)?.Execute(LongPressedEffect.GetCommandParameter(Element));
        }

        protected override void OnDetached()
        {
            if (_attached)
            {
                // Chooses Control or Container by the same test as OnAttached, so the handler is
                // removed from the view it was added to.
                if (Control != null)
                {
                    Control.LongClickable = false;
	                Control.LongClick -= ControlLongClick;
                }
                else
                {
                    Container.LongClickable = false;
                    Container.LongClick -= ControlLongClick;
                }

                _attached = false;
            }
        }
    }
}
