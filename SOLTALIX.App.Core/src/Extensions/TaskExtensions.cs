/*
 * Awaits a task and shows the global loading indicator only if the task is still running after a
 * threshold, 300 ms by default. The indicator is hidden again even when the task fails.
 */
using Acr.UserDialogs;
using MvvmCross;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Extensions
{
	public static class TaskExtensions
	{
		public static async Task<T> AwaitWithLoadingIndicator<T>(this Task<T> task, int executionThreshold = 300)
		{
			await Task.WhenAny(Task.Delay(executionThreshold), task);

			if (task.IsCompleted)
			{
				// Tasks that finish within the threshold never show the indicator; awaiting here
				// also rethrows any fault.
				return await task;
			}

			Mvx.IoCProvider.Resolve<IUserDialogs>().ShowLoading();

			try
			{
				await task;
			}
			finally
			{
				Mvx.IoCProvider.Resolve<IUserDialogs>().HideLoading();
			}

			return await task;
		}
	}
}
