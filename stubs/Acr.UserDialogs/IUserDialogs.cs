// Stands in for Acr.UserDialogs: the dialog service the view models and services call.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>
    /// The dialogs the app shows. A null okText or cancelText means the config defaults
    /// (<see cref="AlertConfig.DefaultOkText"/>, <see cref="ConfirmConfig.DefaultOkText"/>,
    /// <see cref="ConfirmConfig.DefaultCancelText"/>).
    /// </summary>
    public interface IUserDialogs
    {
        /// <summary>
        /// Shows an alert without waiting; disposing the result closes it.
        /// </summary>
        IDisposable Alert(string message, string title = null, string okText = null);

        /// <summary>
        /// Completes when the alert is dismissed.
        /// </summary>
        Task AlertAsync(string message, string title = null, string okText = null);

        /// <summary>
        /// Completes with true for ok and false for cancel.
        /// </summary>
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

        /// <summary>
        /// Shows the options without waiting; the chosen option's Action runs. Disposing the
        /// result closes the sheet.
        /// </summary>
        IDisposable ActionSheet(ActionSheetConfig config);

        /// <summary>
        /// Shows the one global loading indicator until <see cref="HideLoading"/>.
        /// </summary>
        void ShowLoading(string title = null);

        void HideLoading();

        /// <summary>
        /// Shows a progress dialog with the given title (auto-shown).
        /// </summary>
        IProgressDialog Progress(string title = null);

        IProgressDialog Progress(ProgressDialogConfig config);

        /// <summary>
        /// Shows a short message that goes away by itself; disposing the result hides it early.
        /// </summary>
        IDisposable Toast(string title);
    }
}
