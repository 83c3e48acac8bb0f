/*
 * Support screen with three commands: open the active domain in the browser, write a support
 * email, and call the support number. The mail and phone actions pass localized fallback texts to
 * ContactHelper for devices that cannot perform the action.
 */
using System;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Commands;
using Xamarin.Essentials;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels
{
    [TextResource]
    public class SupportViewModel : BaseViewModel
    {
        public string TabTitle => TextSource.GetText("Title");

        public string NavigationBarTitle => TabTitle;

        public IMvxAsyncCommand VisitWebsiteCommand { get; }

        public IMvxAsyncCommand MailCommand { get; }

        public IMvxCommand PhoneCommand { get; }

        public SupportViewModel()
        {
            VisitWebsiteCommand = new AsyncCommand(OpenWebsite);
            MailCommand = new AsyncCommand(SendSupportEmail);
            PhoneCommand = new MvxCommand(CallSupport);
        }

        private void CallSupport()
        {
            ContactHelper.CallNumber("0200000000", TextSource.GetText("PhoneNotSupported"));
        }

        private async Task SendSupportEmail()
        {
            await ContactHelper.SendEmail("support@ledger-app.example", TextSource.GetText("MailNotSupported"));
        }

        /// <summary>
        /// Returns the browser task directly rather than awaiting it, using the launch options
        /// defined in Endpoints.
        /// </summary>
        private Task OpenWebsite()
        {
            return Browser.OpenAsync(Endpoints.ActiveDomain, Endpoints.ExternalBrowserLaunchOptions);
        }
    }
}
