/*
 * Shows the Play in-app review dialog and lets callers await its end. RequestReview resets state,
 * asks a fresh review manager for a review flow and registers this object as the completion
 * listener. On success OnComplete runs twice: first with the request result, where it launches the
 * flow and registers itself again, then with the launch result, which completes the awaited task.
 * _didLaunchReviewFlow tells the two callbacks apart, and the manager and request are disposed
 * after the awaited task completes.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Acr.UserDialogs;
using Com.Google.Android.Play.Core.Review;
using Com.Google.Android.Play.Core.Tasks;
using SOLTALIX.App.Core.Plugins;
using Plugin.CurrentActivity;
using Android.Runtime;

namespace SOLTALIX.App.Droid.Platform
{
    // Based on: https://developer.android.com/guide/playcore/in-app-review
    public class AppReviewProvider : Java.Lang.Object, IAppReviewProvider, IOnCompleteListener
    {
        TaskCompletionSource<bool> _taskCompletionSource;
        IReviewManager _manager;
        bool _didLaunchReviewFlow;

        public async System.Threading.Tasks.Task RequestReview()
        {
            _didLaunchReviewFlow = false;
            // An earlier call still waiting is cancelled, so its awaiter gets a
            // TaskCanceledException instead of waiting on a source nobody completes.
            _taskCompletionSource?.TrySetCanceled();
            _taskCompletionSource = new TaskCompletionSource<bool>();

            _manager = ReviewManagerFactory.Create(Application.Context);
            var request = _manager.RequestReviewFlow();

            request.AddOnCompleteListener(this);

            await _taskCompletionSource.Task;

            _manager.Dispose();
            _manager = null;
            request.Dispose();
        }

        public void OnComplete(Com.Google.Android.Play.Core.Tasks.Task task)
        {
            try
            {
                // Second callback: the review flow was launched, so its outcome ends the wait.
                if (_didLaunchReviewFlow)
                {
                    _taskCompletionSource.SetResult(task.IsSuccessful);
                    return;
                }

                if (!task.IsSuccessful || _didLaunchReviewFlow)
                {
                    _taskCompletionSource.TrySetResult(false);
                    return;
                }

                // The ReviewInfo from the request is needed to launch the flow, and setting the
                // flag before launching sends the next callback into the first branch.
                var reviewInfo = (ReviewInfo)task.GetResult(Java.Lang.Class.FromType(typeof(ReviewInfo)));
                _didLaunchReviewFlow = true;
                _manager.LaunchReviewFlow(CrossCurrentActivity.Current.Activity, reviewInfo).AddOnCompleteListener(this);
            }
            catch (Exception)
            {
                // Any failure, such as a missing current activity, releases the awaiter with
                // false.
                _taskCompletionSource.TrySetResult(false);
            }
        }
    }
}
