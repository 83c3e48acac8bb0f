/*
 * A progress indicator drawn as a custom dialog on the top activity. The Android dialog is created
 * lazily on the first Show and reused, and every change to it runs through RunOnUiThread. The
 * title is stored first and pushed to the text view once that view exists. Hide only dismisses, so
 * Show can bring the same dialog back, while Dispose dismisses and drops it so the next Show
 * builds a new one.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidApp = Android.App.Application;
using Acr.UserDialogs;

namespace SOLTALIX.App.Droid.Platform.UserDialogs
{
    public class MaterialProgressDialog : IProgressDialog
    {
        private readonly Func<Activity> _topActivityFunc;
        private Dialog _loadingIndicator;
        private string _title;
        private TextView _txtTitle;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                // Setting the title before Show is fine: UpdateTitle returns early until the view
                // exists, and Show applies the stored title once it does.
                _topActivityFunc.Invoke()?.RunOnUiThread(UpdateTitle);
            }
        }

        public int PercentComplete { get; set; }
        
        /// <summary>
        /// False until the first Show has created the dialog.
        /// </summary>
        public bool IsShowing => _loadingIndicator?.IsShowing ?? false;

        public MaterialProgressDialog(Func<Activity> topActivityFunc)
        {
            _topActivityFunc = topActivityFunc;
        }

        public void Dispose()
        {
            _topActivityFunc.Invoke().RunOnUiThread(() =>
            {
                _loadingIndicator?.Dismiss();
                _loadingIndicator?.Dispose();
                _loadingIndicator = null;
            });
        }

        public void Hide()
        {
            _topActivityFunc.Invoke().RunOnUiThread(() =>
            {
                _loadingIndicator?.Dismiss();
            });
        }

        public void Show()
        {
            var topActivity = _topActivityFunc.Invoke();

            // No dialog is shown on a missing or finishing activity.
            if (topActivity != null && !topActivity.IsFinishing)
            {
                topActivity.RunOnUiThread(() =>
                {
                    if (_loadingIndicator == null)
                    {
                        // The dialog stays bound to the activity captured here; later Shows reuse
                        // it even if another activity is on top.
                        _loadingIndicator = new Dialog(topActivity, Resource.Style.MaterialProgressTheme);
                        // A transparent window background so only the layout's own content is
                        // visible.
                        _loadingIndicator.Window.SetBackgroundDrawableResource(Android.Resource.Color.Transparent);
                        _loadingIndicator.SetContentView(Resource.Layout.custom_progress);
                        _txtTitle = _loadingIndicator.FindViewById<TextView>(Resource.Id.txtTitle);
                        UpdateTitle();
                    }

                    _loadingIndicator.Show();
                });
            }
        }

        private void UpdateTitle()
        {
            if (_txtTitle == null)
            {
                return;
            }

            // An empty or null title hides the text view instead of leaving a blank line.
            if (!string.IsNullOrEmpty(Title))
            {
                _txtTitle.Visibility = ViewStates.Visible;
                _txtTitle.Text = Title;
            }
            else
            {
                _txtTitle.Visibility = ViewStates.Gone;
            }
        }
    }
}
