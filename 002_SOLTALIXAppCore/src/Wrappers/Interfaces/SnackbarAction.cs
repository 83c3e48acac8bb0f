using System;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    /// <summary>
    /// The button of a snackbar: its title and what a tap on it runs.
    /// </summary>
    public class SnackbarAction
    {
        public SnackbarAction(string title, Action action)
        {
            Title = title;
            Action = action;
        }

        public string Title { get; set; }

        public Action Action { get; set; }
    }
}
