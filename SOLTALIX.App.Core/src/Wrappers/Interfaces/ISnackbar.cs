/*
 * Shows a snackbar either from a message object or from text, with a duration that defaults to
 * Long and an optional action.
 */
using System;

namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public interface ISnackbar
    {
        void ShowSnackbar(EbSnackbarMessage message);

        void ShowSnackbar(string message, SnackbarDuration duration = SnackbarDuration.Long, string actionTitle = null, Action action = null);
    }
}
