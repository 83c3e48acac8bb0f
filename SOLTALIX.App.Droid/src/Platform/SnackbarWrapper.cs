/*
 * Shows material snackbars over the current activity's content view. The convenience overload
 * packs text, duration and an optional action into a message object and passes it to the second
 * overload. That overload builds and styles the snackbar on the UI thread: app colors unless the
 * message sets its own, centered at the bottom with a 63 dp bottom margin, and an action button
 * that runs the callback and then dismisses. GetSnackbarDuration maps the app's duration values
 * onto the material length constants.
 */
using System;
using Android.Views;
using Android.Widget;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Google.Android.Material.Snackbar;
using Plugin.CurrentActivity;

namespace SOLTALIX.App.Droid.Platform
{
    public class SnackbarWrapper : ISnackbar
    {
        public void ShowSnackbar(string message, SnackbarDuration duration = SnackbarDuration.Long, string actionTitle = null, Action action = null)
        {
            SnackbarAction snackbarAction = null;

            // A button is created only when a title is given; a title with a null action still
            // yields a button that just dismisses the bar.
            if (actionTitle != null)
                snackbarAction = new SnackbarAction(actionTitle, action);

            ShowSnackbar(new EbSnackbarMessage(message, duration, snackbarAction));
        }

        public void ShowSnackbar(EbSnackbarMessage message)
        {
            var activity = CrossCurrentActivity.Current.Activity;

            // Looking up views and creating the snackbar touch Android views, so all of this work
            // is posted to the activity's UI thread.
            activity.RunOnUiThread(() =>
            {
                View contentView = activity.Window.DecorView.RootView.FindViewById(Android.Resource.Id.Content);

                var snackbar = Snackbar.Make(contentView, message.Message, GetSnackbarDuration(message.Duration));

                snackbar.View.SetBackgroundColor(message.BackgroundColor?.ToNative() ?? ColorConstants.Primary.ToNative());

                var layoutParams = snackbar.View.LayoutParameters as FrameLayout.LayoutParams;

                // The margin is applied only when the snackbar's layout parameters are FrameLayout
                // parameters; with any other type the bar keeps its default placement.
                if (layoutParams != null)
                {
                    layoutParams.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;

                    var bottomMargin = (int)DpConverter.DpToPixels(63);

                    layoutParams.SetMargins(0, 0, 0, bottomMargin);

                    snackbar.View.LayoutParameters = layoutParams;
                }

                if (message.Action != null)
                {
                    snackbar.SetAction(message.Action.Title, view => 
                    { 
                        message.Action.Action?.Invoke();
                        snackbar.Dismiss();
                    });
                }

                snackbar.SetActionTextColor(message.ButtonTextColor?.ToNative() ?? ColorConstants.DefaultGreen.ToNative());

                snackbar.Show();
            });
        }

        private int GetSnackbarDuration(SnackbarDuration duration)
        {
            switch (duration)
            {
                case SnackbarDuration.ExtraLong:
                    // Indefinite length keeps the bar on screen until the action is tapped or the
                    // bar is dismissed or replaced.
                    return BaseTransientBottomBar.LengthIndefinite;
                case SnackbarDuration.Long:
                    return BaseTransientBottomBar.LengthLong;
                case SnackbarDuration.Short:
                    return BaseTransientBottomBar.LengthShort;
                default:
                    return BaseTransientBottomBar.LengthShort;
            }
        }
    }
}
