// Stands in for MvvmCross: the command classes (synchronous and async, plain and with a parameter).
using System;
using System.Threading.Tasks;
using MvvmCross.Logging;

namespace MvvmCross.Commands
{
    /// <summary>
    /// Holds CanExecuteChanged; raising it is left to the owner (RaiseCanExecuteChanged).
    /// </summary>
    public class MvxCommandBase
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A parameter from a binding is converted to T when it is not one already (e.g. "3" to int).
        /// </summary>
        protected static T ToParameter<T>(object parameter)
        {
            if (parameter == null)
                return default;
            if (parameter is T value)
                return value;

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsEnum ? Enum.Parse(type, parameter.ToString()) : Convert.ChangeType(parameter, type));
        }
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        public bool CanExecute(object parameter) => CanExecute(ToParameter<T>(parameter));

        public bool CanExecute() => CanExecute(default(T));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }

        public void Execute(object parameter) => Execute(ToParameter<T>(parameter));

        public void Execute() => Execute(default(T));
    }

    public class MvxCommand : MvxCommand<object>
    {
        public MvxCommand(Action execute, Func<bool> canExecute = null)
            : base(_ => execute(), canExecute == null ? null : _ => canExecute())
        {
        }
    }

    /// <summary>
    /// While an execution runs the command cannot execute again, so a second tap is ignored.
    /// </summary>
    public class MvxAsyncCommand<T> : MvxCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool IsRunning { get; private set; }

        public bool CanExecute(T parameter) => !IsRunning && (_canExecute == null || _canExecute(parameter));

        public bool CanExecute(object parameter) => CanExecute(ToParameter<T>(parameter));

        public bool CanExecute() => CanExecute(default(T));

        public async Task ExecuteAsync(T parameter = default)
        {
            if (!CanExecute(parameter))
                return;

            IsRunning = true;
            RaiseCanExecuteChanged();
            try
            {
                await _execute(parameter);
            }
            finally
            {
                IsRunning = false;
                RaiseCanExecuteChanged();
            }
        }

        public void Execute(T parameter) => ExecuteAndLog(parameter);

        public void Execute(object parameter) => ExecuteAndLog(ToParameter<T>(parameter));

        public void Execute() => ExecuteAndLog(default);

        /// <summary>
        /// Execute does not wait; an exception of the task is logged, as nothing awaits it.
        /// </summary>
        private async void ExecuteAndLog(T parameter)
        {
            try
            {
                await ExecuteAsync(parameter);
            }
            catch (Exception e)
            {
                MvxLog.Error($"{GetType().Name} failed", e);
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommand<object>, IMvxAsyncCommand
    {
        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
            : base(_ => execute(), canExecute == null ? null : _ => canExecute())
        {
        }
    }
}
