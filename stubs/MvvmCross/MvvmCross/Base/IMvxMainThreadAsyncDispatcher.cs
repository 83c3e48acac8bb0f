// Stands in for MvvmCross: runs work on the UI thread (the platform setup registers the implementation).
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public interface IMvxMainThreadAsyncDispatcher
    {
        /// <summary>
        /// With maskExceptions an exception of the action is logged instead of faulting the task.
        /// </summary>
        Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true);

        Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true);
    }
}
