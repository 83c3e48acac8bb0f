/*
 * Android side of the entry autofill effect. On Android 8.0 (API 26) or later, it marks an
 * attached EditText as important for autofill and gives it a password or username hint taken from
 * the shared effect's Type.
 */
using System;
using Android.Views;
using SOLTALIX.App.Core.Ui.Effects;
using MvvmCross;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using EntryEffect = SOLTALIX.App.Core.Ui.Effects.EntryAutoFillEffect;
using EntryWithAutofillEffect = SOLTALIX.App.Droid.Effects.AndroidEntryAutoFillEffect;
using EntryType = SOLTALIX.App.Core.Ui.Effects.EntryAutoFillEffect.EntryType;
using Android.OS;
using EditText = Android.Widget.EditText;

[assembly: ExportEffect(typeof(EntryWithAutofillEffect), nameof(EntryEffect))]
namespace SOLTALIX.App.Droid.Effects
{
    public class AndroidEntryAutoFillEffect : PlatformEffect<EntryEffect>
    {
        protected override void OnDetached()
        {
        }

        protected override void OnAttached(EntryEffect effect)
        {
            try
            {
                if (Control is EditText editText)
                {
                    // The autofill APIs exist only from API level 26, so on older devices the
                    // effect does nothing.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        editText.ImportantForAutofill = ImportantForAutofill.Yes;
                        // Every Type other than Password gets the username hint, not only an
                        // explicit username type.
                        editText.SetAutofillHints(new[] { effect.Type == EntryType.Password ? "password" : "username" });
                    }
                }
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<Core.Logging.Interfaces.ILogService>().Error(this, "Failed setting Autofill hints", e);
            }
        }
    }
}
