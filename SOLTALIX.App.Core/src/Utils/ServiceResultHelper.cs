using Acr.UserDialogs;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using MvvmCross;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Utils
{
    public static class ServiceResultHelper
    {
        /// <summary>
        /// Shows a failed result's error once and then marks it handled, so a second call for the
        /// same result shows nothing.
        /// </summary>
        public static void ShowErrorResultIfUnsuccessful(ServiceResult serviceResult)
        {
            var loggedInUser = Mvx.IoCProvider.Resolve<IUserService>().LoggedInUser;

            // wanneer er geen ingelogde gebruiker is, kan een melding niet of nauwelijks gegeven worden (de appshell bestaat al niet eens)    
            if (loggedInUser == null)
            {
                return;
            }

            if (serviceResult.Success || serviceResult.ErrorHandled)
            {
                // alles is goed, niets doen
                return;
            }

            if (serviceResult.Error == ServiceErrorType.InvalidCredentials || serviceResult.Error == ServiceErrorType.AppRenewFailed)
            {
                // ServiceErrorType.InvalidCredentials wordt afgehandeld door de afsluitende code van de ApiConnector (disconnect user) en naar de loginpagina gaan.  

                // ServiceErrorType.AppRenewFailed: Melding wordt gegeven door de ApiConnector vanwege een failure bij het bijwerken van de app.
                // Het optommen van de app is niet essentieel voor een gebruiker
                serviceResult.ErrorHandled = true;
                return;
            }

            var userDialogs = Mvx.IoCProvider.Resolve<IUserDialogs>();

            // The loading indicator is hidden first so the alert is not left behind it.
            userDialogs.HideLoading();
            userDialogs.Alert(serviceResult.ErrorMessage, serviceResult.ErrorTitle);
            serviceResult.ErrorHandled = true;
        }
    }
}
