/*
 * Task utilities. WhenAll starts several async operations together, and OptimizedSearch debounces
 * a search so that only the last request in a quick burst runs.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Utils
{
    public static class TaskHelper
    {
        public static Task WhenAll(params Func<Task>[] tasks)
        {
            // Each factory is called right away, so all operations start before any of them is
            // awaited.
            return Task.WhenAll(tasks.Select(x => x()));
        }

        public static void OptimizedSearch(Action searchAction, ref CancellationTokenSource throttleCts, int timeout = 500)
        {
            // Puts a new token source in place and cancels the previous one, so an earlier pending
            // delay never runs its action. throttleCts must not be null on the first call.
            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            
            // Only a delay that finishes without cancellation runs searchAction, on the caller's
            // synchronization context, which must exist. Example: three keystrokes within 500 ms
            // run the search once, 500 ms after the last one.
            Task.Delay(TimeSpan.FromMilliseconds(timeout), throttleCts.Token)
                .ContinueWith(
                    task =>
                    {
                        searchAction();
                    },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext()
                );
        }
    }
}
