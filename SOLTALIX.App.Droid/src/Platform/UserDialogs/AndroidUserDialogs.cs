/*
 * Customises Acr.UserDialogs for Android: the constructor sets one app dialog theme for alerts,
 * confirms and prompts, Progress returns the app's own MaterialProgressDialog, and ActionSheet
 * shows a material bottom sheet when the config asks for one and the top activity is an
 * AppCompatActivity, otherwise using the library's sheet.
 */
using System;
using Acr.UserDialogs;
using AndroidX.AppCompat.App;
using Android.Views;

namespace SOLTALIX.App.Droid.Platform.UserDialogs
{
    public class AndroidUserDialogs : UserDialogsImpl
    {
        private IDisposable _bottomActionSheet;

        public AndroidUserDialogs(Func<Android.App.Activity> topActivityFunc) : base(topActivityFunc)
        {
            // These are static defaults, so they apply to every config of these types created
            // afterwards.
            AlertConfig.DefaultAndroidStyleId = Resource.Style.AppDialogTheme;
            ConfirmConfig.DefaultAndroidStyleId = Resource.Style.AppDialogTheme;
            PromptConfig.DefaultAndroidStyleId = Resource.Style.AppDialogTheme;
        }

        public override IProgressDialog Progress(ProgressDialogConfig config)
        {
            var dialog = new MaterialProgressDialog(this.TopActivityFunc);
            dialog.Title = config.Title;

            if (config.AutoShow)
            {
                // Without AutoShow the caller must call Show on the returned dialog.
                dialog.Show();
            }

            return dialog;
        }

        public override IDisposable ActionSheet(ActionSheetConfig config)
        {
            if (this.TopActivityFunc.Invoke() is AppCompatActivity activity && config.UseBottomSheet)
            {
                // Only one bottom sheet is tracked; an earlier one is disposed before the next is
                // shown.
                _bottomActionSheet?.Dispose();

                _bottomActionSheet = this.ShowDialog<MaterialBottomSheetDialog, ActionSheetConfig>(activity, config);
                return _bottomActionSheet;
            }

            return base.ActionSheet(config);
        }
    }
}
