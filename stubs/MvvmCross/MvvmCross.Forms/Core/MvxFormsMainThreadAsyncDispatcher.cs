// Stands in for MvvmCross.Forms: runs work on the UI thread through Xamarin.Forms' Device.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Logging;
using Xamarin.Forms;

namespace MvvmCross.Forms.Core
{
    /// <summary>
    /// Runs the work at once when already on the UI thread, else through
    /// Device.BeginInvokeOnMainThread; the task ends when the work does.
    /// </summary>
    public class MvxFormsMainThreadAsyncDispatcher : IMvxMainThreadAsyncDispatcher
    {
        public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            return ExecuteOnMainThreadAsync(() =>
            {
                action();
                return Task.CompletedTask;
            }, maskExceptions);
        }

        public async Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
        {
            try
            {
                if (!Device.IsInvokeRequired)
                {
                    await action();
                    return;
                }

                var done = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await action();
                        done.SetResult(true);
                    }
                    catch (Exception e)
                    {
                        done.SetException(e);
                    }
                });
                await done.Task;
            }
            catch (Exception e) when (maskExceptions)
            {
                MvxLog.Error("Work on the main thread failed", e);
            }
        }
    }
}
