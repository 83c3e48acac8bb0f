/*
 * Wraps an async delegate as a command that will not start while a run is in progress or while the
 * optional predicate returns false, and hands the delegate a token that Cancel() triggers.
 * ExecuteAsync marks the run under a lock, makes a fresh token source, awaits ExecuteAsyncImpl,
 * ignores cancellation from its own token, then clears the flag and raises CanExecuteChanged. The
 * generic subclass overrides ExecuteAsyncImpl to cast the parameter to T for its own delegate.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.Commands
{
    public class AsyncCommand : MvxCommandBase, IMvxAsyncCommand
    {
        private readonly Func<CancellationToken, Task> _task;
        private readonly Func<bool> _canExecute;
        private CancellationTokenSource _cts;

        public bool IsRunning { get; private set; }

        protected CancellationToken CancelToken => _cts.Token;

        // Guards concurrent Execute() calls
        private readonly object _lock = new object();

        protected AsyncCommand() { }

        public AsyncCommand(Func<Task> task, Func<bool> canExecute = null)
        {
            // The token is dropped, so this delegate cannot observe Cancel().
            _task = cancellationToken => task();
            _canExecute = canExecute;
        }

        public AsyncCommand(Func<CancellationToken, Task> task, Func<bool> canExecute = null)
        {
            _task = task;
            _canExecute = canExecute;
        }

        public void Execute(object parameter)
        {
            // Returns without waiting; the run continues after this call.
            ExecuteAsync(parameter).ConfigureAwait(false);
        }

        public void Execute()
        {
            ExecuteAsync().ConfigureAwait(false);
        }

        public bool CanExecute(object parameter) 
            => CanExecute();

        public bool CanExecute()
        {
            lock (_lock)
                return (!IsRunning && (_canExecute == null || _canExecute()));
        }

        public async Task ExecuteAsync(object parameter = null)
        {
            lock (_lock)
            {
                // Check and set share one lock, so two concurrent calls cannot both start a run.
                if (IsRunning || _canExecute?.Invoke() == false)
                    return;

                IsRunning = true;
            }

            try
            {
                // A new source per run means a Cancel() on an earlier run does not cancel this
                // one.
                _cts = new CancellationTokenSource();
                await ExecuteAsyncImpl(parameter).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                // Only cancellation raised by this run's own token is swallowed; any other
                // cancellation propagates to the caller.
                if (ex.CancellationToken != CancelToken)
                    throw;
                // Else ignore, raised when cancelled
            }
            finally
            {
                lock (_lock)
                    IsRunning = false;

                // Raised after the flag is cleared, so listeners that query CanExecute see the
                // command as available again.
                RaiseCanExecuteChanged();
            }
        }

        protected virtual Task ExecuteAsyncImpl(object parameter)
        {
            return _task(CancelToken);
        }

        /// <summary>
        /// Before the first run there is no source, and this does nothing.
        /// </summary>
        public void Cancel() => _cts?.Cancel();
    }

    /// <summary>
    /// The same guarded command with a typed parameter, e.g. the digit of a pin button.
    /// </summary>
    public class AsyncCommand<T> : AsyncCommand, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _task;

        public AsyncCommand(Func<T, Task> task)
        {
            _task = task;
        }

        public void Execute(T parameter) => Execute((object)parameter);

        public bool CanExecute(T parameter) => CanExecute();

        public Task ExecuteAsync(T parameter) => ExecuteAsync((object)parameter);

        protected override Task ExecuteAsyncImpl(object parameter) => _task((T)parameter);
    }
}
