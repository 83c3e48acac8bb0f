/*
 * Customises the Acr.UserDialogs bottom sheet fragment. Text and icons take the app's primary
 * colour, tapping outside cancels the dialog, and the sheet opens fully expanded. OnCreateDialog
 * subscribes Dialog_Show, which finds the design_bottom_sheet frame in the shown dialog and sets
 * its behaviour state to expanded.
 */
using System;
using Acr.UserDialogs;
using Acr.UserDialogs.Fragments;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using SOLTALIX.App.Core.Constants;
using Google.Android.Material.BottomSheet;

namespace SOLTALIX.App.Droid.Platform.UserDialogs
{
    public class MaterialBottomSheetDialog : Acr.UserDialogs.Fragments.BottomSheetDialogFragment
    {
        public override Dialog OnCreateDialog(Bundle bundle)
        {
            // The cast assumes the base fragment creates a BottomSheetDialog, and Dialog_Show
            // relies on the same type for its sender.
            var dlg = (BottomSheetDialog) base.OnCreateDialog(bundle);
            dlg.ShowEvent += Dialog_Show;

           return dlg;
        }

        protected override TextView GetText(string text, bool isDestructive)
        {
            var button = base.GetText(text, isDestructive);
            button.SetTextColor(Extensions.ToNative(ColorConstants.Primary));
            return button;
        }

        protected override ImageView GetIcon(string icon)
        {
            var img = base.GetIcon(icon);
            // SrcIn recolours the icon to the primary colour while keeping its transparency.
            img.SetColorFilter(new PorterDuffColorFilter(Extensions.ToNative(ColorConstants.Primary), PorterDuff.Mode.SrcIn));

            return img;
        }

        protected override void SetDialogDefaults(Dialog dialog)
        {
            base.SetDialogDefaults(dialog);
            dialog.SetCanceledOnTouchOutside(true);
        }

        void Dialog_Show(object sender, EventArgs e)
        {
            FrameLayout bottomSheet = (FrameLayout)(sender as BottomSheetDialog).FindViewById(Resource.Id.design_bottom_sheet);
            if (bottomSheet != null)
            {
                BottomSheetBehavior.From(bottomSheet).State = BottomSheetBehavior.StateExpanded;
            }
        }
    }
}
