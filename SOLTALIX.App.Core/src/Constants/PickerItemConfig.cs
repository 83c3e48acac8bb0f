/*
 * Central lookup for picker lists, keyed by PickerItemType. For each type it gives the endpoint a
 * picker loads from, whether its items may be cached, the Dutch phrase naming its contents, and a
 * size value. Plain pickers and query pickers use separate endpoint maps. The two Mutatie
 * grootboek pickers get their final URL by formatting a template with the mutation kind and the
 * query. The class keeps no state, and it also starts adding a relatie, offering a choice between
 * relatie and lid when the current administration is a vereniging or stichting.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.Relaties;
using MvvmCross;
using MvvmCross.Localization;
using Endpoints = SOLTALIX.App.Core.Constants.Endpoints;

namespace SOLTALIX.App.Core.Constants
{
    public static class PickerItemConfig
    {
        /// <summary>
        /// Maps only the thirteen types listed below. Any other type throws ArgumentException,
        /// including the query pickers handled by GetQueryPickerEndpoint, so a new plain picker
        /// type needs a case here.
        /// </summary>
        public static string GetPickerEndpoint(PickerItemType type)
        {
            switch (type)
            {
                case PickerItemType.Activiteiten:
                    return Endpoints.Activiteiten.PickerList;
                case PickerItemType.Users:
                    return Endpoints.Users.PickerList;
                case PickerItemType.VerkoopBtwCodes:
                    return Endpoints.BtwCodes.VerkoopPickerlist;
                case PickerItemType.InkoopBtwCodes:
                    return Endpoints.BtwCodes.InkoopPickerlist;
                case PickerItemType.Projecten:
                    return Endpoints.Projecten.PickerList;
                case PickerItemType.MailingLijsten:
                    return Endpoints.Mailinglijsten.Pickerlist;
                case PickerItemType.FactuurSjablonen:
                    return Endpoints.FactuurSjablonen.PickerList;
                case PickerItemType.EmailFactuurSjablonen:
                    return Endpoints.EmailSjablonen.FactuurPickerList;
                case PickerItemType.AllBtwCodes:
                    return Endpoints.BtwCodes.AllPickerList;
                case PickerItemType.Offertestatussen:
                    return Endpoints.Offertestatussen.Pickerlist;
                case PickerItemType.VoortgangSoorten:
                    return Endpoints.VoortgangSoorten.Pickerlist;
                case PickerItemType.OfferteSjablonen:
                    return Endpoints.OfferteSjablonen.Pickerlist;
                case PickerItemType.EmailOfferteSjablonen:
                    return Endpoints.EmailSjablonen.OffertePickerList;
                default:
                    throw new ArgumentException($"No picker endpoint specified for type {type}", nameof(type));
            }
        }

        /// <summary>
        /// Counterpart for pickers whose endpoint takes a query, and other types throw
        /// ArgumentException. For the two Mutatie types the returned string is the raw template,
        /// which GetMutatieGrootboekrekeningenEndpoint and
        /// GetMutatieGrootboekTegenrekeningenEndpoint fill in.
        /// </summary>
        public static string GetQueryPickerEndpoint(PickerItemType type)
        {
            switch (type)
            {
                case PickerItemType.GrootboekTegenrekeningen:
                    return Endpoints.Grootboekrekeningen.TegenrekeningenPickerlist;
                case PickerItemType.Relaties:
                    return Endpoints.Relaties.Pickerlist;
                case PickerItemType.GrootboekDebiteurenRekeningen:
                    return Endpoints.Grootboekrekeningen.DebiteurenPickerlist;
                case PickerItemType.GrootboekCrediteurenRekeningen:
                    return Endpoints.Grootboekrekeningen.CrediteurenPickerlist;
                case PickerItemType.Artikelen:
                    return Endpoints.Artikelen.Pickerlist;
                case PickerItemType.StandaardFacturen:
                    return Endpoints.StandaardFacturen.Pickerlist;
                case PickerItemType.MutatieGrootboekRekeningen:
                    return Endpoints.Grootboekrekeningen.MutatiePickerlist;
                case PickerItemType.MutatieGrootboekTegenrekeningen:
                    return Endpoints.Grootboekrekeningen.MutatieTegenrekeningenPickerlist;
                default:
                    throw new ArgumentException($"No query picker endpoint specified for type {type}", nameof(type));
            }
        }

        /// <summary>
        /// Ten types are cached. InkoopBtwCodes, EmailFactuurSjablonen and EmailOfferteSjablonen
        /// have a plain endpoint but fall to the default and return false, as do all query pickers.
        /// </summary>
        public static bool ShouldCachePickerItems(PickerItemType type)
        {
            switch (type)
            {
                case PickerItemType.VerkoopBtwCodes:
                case PickerItemType.Projecten:
                case PickerItemType.Activiteiten:
                case PickerItemType.Users:
                case PickerItemType.FactuurSjablonen:
                case PickerItemType.MailingLijsten:
                case PickerItemType.AllBtwCodes:
                case PickerItemType.Offertestatussen:
                case PickerItemType.VoortgangSoorten:
                case PickerItemType.OfferteSjablonen:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns a lower-case phrase with the article de for use in text. Types without a case
        /// fall back to the enum name, e.g. Projecten becomes de projecten and Artikelen becomes de
        /// artikelen. Both email template types share one phrase, as do the two btw code types.
        /// </summary>
        public static string GetReadableTypeString(PickerItemType type)
        {
            switch (type)
            {
                case PickerItemType.VerkoopBtwCodes:
                    return "de btw codes";
                case PickerItemType.GrootboekTegenrekeningen:
                    return "de tegenrekeningen";
                case PickerItemType.Users:
                    return "de gebruikers";
                case PickerItemType.MailingLijsten:
                    return "de nieuwsbriefgroepen";
                case PickerItemType.GrootboekDebiteurenRekeningen:
                    return "de debiteurenrekeningen";
                case PickerItemType.GrootboekCrediteurenRekeningen:
                    return "de crediteurenrekeningen";
                case PickerItemType.StandaardFacturen:
                    return "de standaardfacturen";
                case PickerItemType.EmailFactuurSjablonen:
                    return "de e-mailsjablonen";
                case PickerItemType.EmailOfferteSjablonen:
                    return "de e-mailsjablonen";
                case PickerItemType.AllBtwCodes:
                    return "de btw codes";
                case PickerItemType.MutatieGrootboekRekeningen:
                    return "de grootboekrekeningen";
                case PickerItemType.MutatieGrootboekTegenrekeningen:
                    return "de tegenrekeningen";
                case PickerItemType.VoortgangSoorten:
                    return "de voortgang soorten";
                default:
                    return $"de {type}".ToLower();
            }
        }

        /// <summary>
        /// Relaties and Artikelen get 106, and every other type, including ones with no endpoint
        /// here, gets 51.
        /// </summary>
        public static int GetPickerItemSize(PickerItemType type)
        {
            switch (type)
            {
                case PickerItemType.Relaties:
                case PickerItemType.Artikelen:
                    return 106;
                default:
                    return 51;
            }
        }

        /// <summary>
        /// Builds the project picker parameters. No userId gives null, and userId 42 gives
        /// byUser=true&amp;userId=42.
        /// </summary>
        public static string GetProjectenEndpointParams(int? userId)
        {
            if (!userId.HasValue)
                return null;

            return $"byUser=true&userId={userId}";
        }

        /// <summary>
        /// Formats the tegenrekeningen template with the MutatieSoort's underlying integer as
        /// argument 0 and the query, passed through EscapeDataString, as argument 1. The template's
        /// placeholders must follow that order.
        /// </summary>
        public static string GetMutatieGrootboekTegenrekeningenEndpoint(MutatieSoort mutatieSoort, string query)
        {
            return
                string.Format(Endpoints.Grootboekrekeningen.MutatieTegenrekeningenPickerlist, (int)mutatieSoort, query.EscapeDataString());
        }

        /// <summary>
        /// Same as the method above, but for the grootboekrekeningen template, with the same
        /// argument order.
        /// </summary>
        public static string GetMutatieGrootboekrekeningenEndpoint(MutatieSoort mutatieSoort, string query)
        {
            return
                string.Format(Endpoints.Grootboekrekeningen.MutatiePickerlist, (int)mutatieSoort, query.EscapeDataString());
        }

        /// <summary>
        /// Opens the relatie form as a modal. For a vereniging or stichting the user first picks
        /// from a bottom action sheet: AddRelatie opens the form with IsLid false and AddLid opens
        /// it with IsLid true. Any other administration kind goes straight to the form with IsLid
        /// false.
        /// </summary>
        public static async Task OpenAddRelatieViewModel(Action<Relatie, bool> onCompleteAction)
        {
            // Only the logged-in user's current administration is read here.
            var userService = Mvx.IoCProvider.Resolve<IUserService>();
            if (userService.LoggedInUser.CurrentAdministratie.Soort ==
                AdministratieSoort.VerenigingOfStichting)
            {
                var userDialogs = Mvx.IoCProvider.Resolve<IUserDialogs>();
                // Option labels are looked up under the shared resource topic of the general
                // namespace from TextConstants.
                var binder = new MvxLanguageBinder(TextConstants.GeneralNamespace, TextConstants.SharedResources);

                var actionSheet = new ActionSheetConfig()
                {
                    UseBottomSheet = true,
                    ItemIcon = "close_icon",
                    Options = new System.Collections.Generic.List<ActionSheetOption>
                    {
                        new ActionSheetOption(binder.GetText("AddRelatie"), async () =>
                            await OpenRelatieFormViewModel(false), "relations"),
                        new ActionSheetOption(binder.GetText("AddLid"), async () => await OpenRelatieFormViewModel(true),
                            "lid_icon")
                    }
                };

                // ActionSheet is not awaited, so in this branch the returned task completes once
                // the sheet is shown, before the user chooses and before the form opens.
                userDialogs.ActionSheet(actionSheet);
            }
            else
            {
                await OpenRelatieFormViewModel(false);
            }

            // Local function used by both branches. It hands onCompleteAction unchanged to the
            // form's parameter as OnCompletionAction.
            async Task OpenRelatieFormViewModel(bool isLid)
            {
                await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().NavigateAsModal<RelatieFormViewModel, RelatieFormViewModel.Parameter>(
                    new RelatieFormViewModel.Parameter()
                    {
                        IsLid = isLid,
                        OnCompletionAction = onCompleteAction
                    }, true, true, true, false);
            }
        }
    }
}
