/*
 * Opens the device's SMS composer, a WhatsApp chat link, the phone dialer or the e-mail composer
 * for a given number or address, and reports failures instead of throwing them. Each of those
 * methods fills in a localized default error text when the caller passes none. It then calls
 * Xamarin.Essentials or the injected launcher. On an exception it logs through the resolved log
 * service and shows the error text in a long snackbar. Services are looked up in the MvvmCross
 * container at the moment they are needed rather than stored.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Localization;
using SOLTALIX.App.Core.Logging.Interfaces;

namespace SOLTALIX.App.Core.Utils
{
    using SOLTALIX.App.Core.Wrappers.Interfaces;

    using SnackbarDuration = SOLTALIX.App.Core.Wrappers.Interfaces.SnackbarDuration;

    public static class ContactHelper
    {
        /// <summary>
        /// Default error texts come from this binder, and they are read only when a caller leaves
        /// errorText null.
        /// </summary>
        private static IMvxLanguageBinder TextSource { get; } = new MvxLanguageBinder("SOLTALIX.App", "Contact");

        public static async Task<bool> CanOpenWhatsapp()
        {
            // The launcher is asked about a whatsapp scheme URL; this call is outside any try
            // block, so launcher exceptions reach the caller.
            return await GetLauncher().CanOpenAsync("whatsapp://send?text=test");
        }

        public static async Task OpenMessageApp(string telefoonNummer, string errorText = null)
        {
            errorText ??= TextSource.GetText("TextMessageNotSupported");

            try
            {
                // The composer opens with an empty body and the given number as its only
                // recipient.
                await Xamarin.Essentials.Sms.ComposeAsync(new Xamarin.Essentials.SmsMessage(string.Empty, new[] { telefoonNummer }));
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException ex)
            {
                // Both catch blocks log and show the same snackbar, so callers never get an
                // exception from the compose call.
                GetLogService().Error(typeof(ContactHelper), "Message", ex);
                GetSnackbar().ShowSnackbar(
                    errorText,
                    SnackbarDuration.Long);
            }
            catch (Exception e)
            {
                // Other error has occurred.
                GetLogService().Error(typeof(ContactHelper), "Message", e);
                GetSnackbar().ShowSnackbar(errorText, SnackbarDuration.Long);
            }
        }

        public static async Task OpenWhatsApp(string telefoonNummer, string errorText = null)
        {
            try
            {
                errorText ??= TextSource.GetText("TextMessageNotSupported");

                // Numbers are rewritten to international form before the link is built:
                // 0031612345678 becomes +31612345678 and 0612345678 becomes +31612345678, while
                // other input, such as a number already starting with +, is kept. The 00 test must
                // come first because every 00 number also starts with 0. A null number throws here
                // and lands in the catch, which still has the default text because it was assigned
                // above.
                if (telefoonNummer.StartsWith("00"))
                {
                    telefoonNummer = "+" + telefoonNummer.Substring(2);
                }
                else if (telefoonNummer.StartsWith("0"))
                {
                    telefoonNummer = "+31" + telefoonNummer.Substring(1);
                }

                var url = $"https://wa.me/{telefoonNummer}";

                await GetLauncher().OpenAsync(url);
            }
            catch (Exception e)
            {
                // Other error has occurred.
                GetLogService().Error(typeof(ContactHelper), "Open whatsapp", e);
                GetSnackbar().ShowSnackbar(errorText, SnackbarDuration.Long);
            }
        }

        public static void CallNumber(string phoneNumber, string errorText = null)
        {
            try
            {
                errorText ??= TextSource.GetText("PhoneNotSupported");
                Xamarin.Essentials.PhoneDialer.Open(phoneNumber);
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException ex)
            {
                GetLogService().Error(typeof(ContactHelper), "Phone", ex);
                GetSnackbar().ShowSnackbar(errorText, SnackbarDuration.Long);
            }
            catch (Exception e)
            {
                GetLogService().Error(typeof(ContactHelper), "Phone", e);
                GetSnackbar().ShowSnackbar(errorText, SnackbarDuration.Long);
            }
        }

        public static async Task SendEmail(string email, string errorText = null)
        {
            try
            {
                errorText ??= TextSource.GetText("MailNotSupported");

                var message = new Xamarin.Essentials.EmailMessage
                {
                    To = new System.Collections.Generic.List<string> { email }
                };

                await Xamarin.Essentials.Email.ComposeAsync(message);
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException ex)
            {
                GetLogService().Error(typeof(RelatieContactHelper), "E-Mail", ex);
                GetSnackbar().ShowSnackbar(
                    errorText,
                    SnackbarDuration.Long);
            }
            catch (Exception e)
            {
                // Other error has occurred.
                GetLogService().Error(typeof(RelatieContactHelper), "E-Mail", e);
                GetSnackbar().ShowSnackbar(errorText, SnackbarDuration.Long);
            }
        }

        private static ILogService GetLogService()
        {
            return MvvmCross.Mvx.IoCProvider.Resolve<ILogService>();
        }

        private static ISnackbar GetSnackbar()
        {
            return MvvmCross.Mvx.IoCProvider.Resolve<ISnackbar>();
        }

        private static ILauncher GetLauncher()
        {
            return MvvmCross.Mvx.IoCProvider.Resolve<ILauncher>();
        }
    }
}
