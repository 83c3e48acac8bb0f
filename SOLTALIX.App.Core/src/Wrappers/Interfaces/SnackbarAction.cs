using System;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    /// <summary>
    /// The button of a snackbar: its text and what a tap on it does.
    /// </summary>
    public class SnackbarAction
    {
        public SnackbarAction(string title, Action action)
        {
            Title = title;
            Action = action;
        }

        public string Title { get; }

        public Action Action { get; }
    }
}
