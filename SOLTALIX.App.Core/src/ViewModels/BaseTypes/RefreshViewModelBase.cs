/*
 * Base for screens that load data the first time they are shown. The first appearance starts
 * InitializeData, which runs the subclass's InitializeDataTask under the Refreshing flag and then
 * OnViewAppearedTasksCompleted; later appearances run only that hook. Setting Refreshing also
 * flips CanExecuteActions after a delay and asks every registered command to re-evaluate its
 * CanExecute.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.ViewModels.Commands;

namespace SOLTALIX.App.Core.ViewModels.BaseTypes
{
    public abstract class RefreshViewModelBase : BaseViewModel
    {
        protected bool CanExecuteActions { get; private set; } = true;
        protected bool _refreshing = false;
        public bool Refreshing
        {
            get { return _refreshing; }
            set
            {
                // The CanExecute update is started without awaiting, so it takes effect about 400
                // ms after Refreshing changes.
                SetProperty(ref _refreshing, value);

                // while loading, buttons should not be clickable.
                // this function can be used on currently visible buttons
                // online buttons will verify the refreshing state in use
                SetCanExecuteActions(!value);

                OnRefreshingChanged();
            }
        }

        protected bool Initialized { get; set; }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if (!Initialized)
            {
                // Started without awaiting, so ViewAppeared returns before loading finishes.
                _ = InitializeData();
            }
            else
            {
                _ = OnViewAppearedTasksCompleted();
            }
        }

        public async Task InitializeData()
        {
            // Guards against re-entry: a second call made while loading only logs and returns.
            if (Refreshing)
            {
                LogService.Info(this, "Initialze stopped, still busy", nameof(InitializeData));
                return;
            }

            try
            {
                Refreshing = true;

                await InitializeDataTask();

                // Set only after a successful load. A cancellation or other exception leaves it
                // false, so the next appearance tries again, and exceptions other than
                // TaskCanceledException propagate after Refreshing is reset.
                Initialized = true;

                await OnViewAppearedTasksCompleted();
            }
            catch (TaskCanceledException ce)
            {
                LogService.Info(this, "Initialize cancelled", ce.Message);
            }
            finally
            {
                Refreshing = false;
            }
        }

        protected virtual Task InitializeDataTask()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnViewAppearedTasksCompleted()
        {
            return Task.CompletedTask;
        }

        protected async Task SetCanExecuteActions(bool canExecute = false, int delay = 400)
        {
            await Task.Delay(delay);
            {
                CanExecuteActions = canExecute;

                // Commands is null before Prepare, and Refreshing can change before then.
                if (Commands == null)
                {
                    return;
                }

                foreach (var command in Commands)
                {
                    command?.RaiseCanExecuteChanged();
                }
            }
        }

        protected virtual void OnRefreshingChanged()
        { }
    }
}
