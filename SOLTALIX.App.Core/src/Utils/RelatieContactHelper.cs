/*
 * Starts e-mail, phone or message contact with a relation by passing its stored details to
 * ContactHelper. Each method returns without doing anything when the contact detail it needs is
 * blank. When there are two choices, the user picks one from a bottom-sheet action sheet: landline
 * or mobile for calls, SMS or WhatsApp for messages. Otherwise the single choice starts directly.
 * The dialog service is resolved from the MvvmCross container.
 */
using Acr.UserDialogs;
using MvvmCross;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.Utils
{
    public static class RelatieContactHelper
    {
        /// <summary>
        /// Email een Relatie
        /// </summary>
        /// <param name="relatie"></param>
        /// <returns></returns>
        public static async Task EmailRelatie(Relatie relatie)
        {
            if (string.IsNullOrWhiteSpace(relatie.Email))
            {
                return;
            }

            await ContactHelper.SendEmail(relatie.Email);
        }

        /// <summary>
        /// Bel een Relatie
        /// </summary>
        /// <param name="relatie"></param>
        public static void CallRelatie(Relatie relatie)
        {
            // Nothing happens when neither number is filled in.
            if (string.IsNullOrWhiteSpace(relatie.Telefoonnummer) && string.IsNullOrWhiteSpace(relatie.MobielNummer))
            {
                return;
            }

            // With both numbers filled in, each sheet option calls its own number.
            if (!(string.IsNullOrWhiteSpace(relatie.Telefoonnummer)) && !(string.IsNullOrWhiteSpace(relatie.MobielNummer)))
            {
                var actieSheetOptions = new List<ActionSheetOption>();

                actieSheetOptions.Add(new ActionSheetOption(relatie.Telefoonnummer ?? "", () => { ContactHelper.CallNumber(relatie.Telefoonnummer); }, "call_icon"));
                actieSheetOptions.Add(new ActionSheetOption(relatie.MobielNummer ?? "", () => { ContactHelper.CallNumber(relatie.MobielNummer); }, "call_icon"));

                GetUserDialogs().ActionSheet(new ActionSheetConfig { UseBottomSheet = true, Options = new List<ActionSheetOption>(actieSheetOptions) });
                // Returns once the sheet is shown; a call starts only when the user picks an
                // option.
                return;
            }

            // Only one number is filled in at this point, and that one is called.
            ContactHelper.CallNumber(!string.IsNullOrWhiteSpace(relatie.Telefoonnummer) ? relatie.Telefoonnummer : relatie.MobielNummer);
            
        }

        /// <summary>
        /// Stuur een Bericht naar een Relatie
        /// </summary>
        /// <param name="relatie"></param>
        public static async Task MessageRelatie(Relatie relatie)
        {
            // Messaging uses only the mobile number, so a relation with just a landline gets
            // nothing.
            if (string.IsNullOrWhiteSpace(relatie.MobielNummer))
            {
                return;
            }

            // The WhatsApp choice is offered only when ContactHelper reports it can open WhatsApp;
            // otherwise the SMS app opens directly.
            if (await ContactHelper.CanOpenWhatsapp())
            {
                var actieSheetOptions = new List<ActionSheetOption>();
                actieSheetOptions.Add(new ActionSheetOption($"{relatie.MobielNummer} (Bericht)", async () => { await ContactHelper.OpenMessageApp(relatie.MobielNummer); }, "textmessage_icon"));
                actieSheetOptions.Add(new ActionSheetOption($"{relatie.MobielNummer} (WhatsApp)", async () => { await ContactHelper.OpenWhatsApp(relatie.MobielNummer); }, "textmessage_icon"));

                // The sheet is not awaited, so MessageRelatie completes as soon as the sheet is
                // shown.
                GetUserDialogs().ActionSheet(new ActionSheetConfig { UseBottomSheet = true, Options = new List<ActionSheetOption>(actieSheetOptions) });
            }
            else
            {
                await ContactHelper.OpenMessageApp(relatie.MobielNummer);
            }
        }

        private static IUserDialogs GetUserDialogs()
        {
            // Resolved on each use, so the static class needs no setup.
            return Mvx.IoCProvider.Resolve<IUserDialogs>();
        }
    }
}
