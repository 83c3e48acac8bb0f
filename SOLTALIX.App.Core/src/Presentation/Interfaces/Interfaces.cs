/*
 * Declares the contracts that screens use to drive the list screens for mutaties, offertes, open
 * posten, relaties, saldo betalingsmiddelen, uren and profit-and-loss overviews. Most of them
 * extend IListPresentation<T> for one model and add filter state, a search term and async actions.
 * Actions that reach a service hand back a ServiceResult, or a ServiceResult<T> carrying the
 * affected model. Navigation-style actions return a bare Task. A filter property is usually paired
 * with a SaveFilter overload that takes the matching filter form.
 */
using SOLTALIX.App.Core.Forms.Mutaties;
using SOLTALIX.App.Core.Forms.Offertes;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Facturen;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using SOLTALIX.App.Core.ViewModels.Uren;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.Interfaces
{
    /// <summary>
    /// A list of Mutatie plus totals math. The two total methods take the same inputs in a
    /// different parameter order: GetMutatieTotal takes soort before the btw flag, and
    /// GetMutatieTotaalRegels takes the btw flag before soort. Callers must match each order.
    /// </summary>
    public interface IMutatiePresentation : IListPresentation<Mutatie>
    {
        MutatieFilter MutatieFilter { get; set; }
        string SearchTerm { get; set; }
        void SaveFilter(MutatiesFilterForm filter);
        Task<ServiceResult<Mutatie>> Create(Mutatie mutatie);
        Task NewMutatie(MutatieSoort soort);
        /// <summary>
        /// Synchronous, returning one double for all lines. GetMutatieTotaalRegels breaks the same
        /// lines down into one entry per btw code.
        /// </summary>
        double GetMutatieTotal(IList<MutatieRegel> mutatieRegels, MutatieSoort mutatieSoort, bool isInclusiefBtw);
        IList<MutatieTotalsPerBtwCode> GetMutatieTotaalRegels(IList<MutatieRegel> regels, bool inclusiefBtw, MutatieSoort soort);
        /// <summary>
        /// Returns a bare Task, so no result value reaches the caller.
        /// </summary>
        Task CalculateBtwCode(IList<MutatieRegel> regels, BtwCodeType btwCodeType, bool inclusiefBtw);
    }

    /// <summary>
    /// Offerte lines, voortgang and afspraken are all addressed through the owning offerteId.
    /// </summary>
    public interface IOffertesPresentation : IListPresentation<Offerte>
    {
        string SearchTerm { get; set; }
        OffertesFilter Filter { get; set; }

        void SaveFilter(OfferteFilterForm filterForm);
        /// <summary>
        /// The four line operations return ServiceResult&lt;Offerte&gt; with the whole offerte
        /// rather than just the changed line.
        /// </summary>
        Task<ServiceResult<Offerte>> CreateOfferteRegel(int offerteId, ProductDienstRegel regel);
        Task<ServiceResult<Offerte>> UpdateOfferteRegel(int offerteId, ProductDienstRegel regel);
        Task<ServiceResult<Offerte>> DeleteOfferteRegel(int offerteId, int regelId);
        Task<ServiceResult<Offerte>> UpdateMultipleOfferteRegels(int offerteId, List<ProductDienstRegel> regelsToUpdate);
        Task<ServiceResult<IList<OfferteVoortgang>>> GetVoortgang(int offerteId);
        Task<ServiceResult<OfferteVoortgang>> CreateVoortgang(int offerteId, OfferteVoortgang voortgang);
        Task<ServiceResult<OfferteVoortgang>> GetVoortgangDetails(int offerteId, int offerteVoortgangId);
        Task<ServiceResult<OfferteVoortgang>> UpdateVoortgang(int offerteId, OfferteVoortgang voortgang);
        Task<ServiceResult> DeleteVoortgang(int offerteId, int offerteVoortgangId);
        /// <summary>
        /// Returns a plain string with no ServiceResult wrapper, so a failure cannot be reported
        /// through an error type.
        /// </summary>
        Task<string> GetNextData();
        Task NavigateToNewOfferte();
        Task<ServiceResult<Offerte>> Create(Offerte offerte);
        Task<ServiceResult> Delete(int offerteId);
        Task<ServiceResult<Offerte>> Update(Offerte offerte);
        /// <summary>
        /// Sending the e-mail yields a list of OfferteVoortgang rather than a bare success flag.
        /// </summary>
        Task<ServiceResult<IList<OfferteVoortgang>>> SendEmail(EmailOfferte emailModel);
        Task OpenPdf(Offerte offerte);
        Task<ServiceResult<IList<OfferteAfspraak>>> GetAfspraken(int offerteId);
        Task<ServiceResult<OfferteAfspraak>> CreateAfspraak(int offerteId, OfferteAfspraak afspraak);
        Task<ServiceResult<OfferteAfspraak>> EditAfspraak(int offerteId, OfferteAfspraak afspraak);
        Task<ServiceResult> DeleteAfspraak(int offerteId, int afspraakId);
    }

    /// <summary>
    /// Open posten come in more than one OpenPostType. The list shows one type at a time, selected
    /// through SwitchType.
    /// </summary>
    public interface IOpenPostenPresentation : IListPresentation<OpenPost>
    {
        /// <summary>
        /// Both calls take no argument, so the open post they act on comes from the presentation's
        /// own selection state.
        /// </summary>
        Task<ServiceResult> GetSelectedOpenPostBijlagen();
        Task<ServiceResult> GetSelectedOpenPostDetails();
        Task<ServiceResult> OpenAttachment(File file);
        /// <summary>
        /// An MvvmCross async command, so the view can bind to it directly for paging.
        /// </summary>
        MvvmCross.Commands.IMvxAsyncCommand LoadMoreCommand { get; }
        OpenPostenFilter OpenPostenFilter { get; set; }
        /// <summary>
        /// Nullable, so "no total known" is kept apart from a total of zero.
        /// </summary>
        double? TotalOpenstaandBedrag { get; set; }
        void SaveFilter(OpenPostenFilterForm filterForm);
        void ClearFilter(bool clearALlFilters);
        /// <summary>
        /// Read-only here; the only way to change it through this interface is SwitchType.
        /// </summary>
        OpenPostType OpenPostType { get; }
        Task SwitchType(OpenPostType type, bool delayed = false);
        Task OpenPdf(OpenPost openPost);
    }

    /// <summary>
    /// A lighter variant for picking open posten. It has a search term but no filter, SwitchType
    /// has no delayed option, and ClearPresentation resets it.
    /// </summary>
    public interface IOpenPostenSelectionPresentation : IListPresentation<OpenPost>
    {
        string SearchTerm { get; set; }
        MvvmCross.Commands.IMvxAsyncCommand LoadMoreCommand { get; }
        OpenPostType OpenPostType { get; }
        Task SwitchType(OpenPostType type);
        void ClearPresentation();
    }

    public interface IRelatiePresentation : IRelatieBasePresentation, IListPresentation<Relatie>
    {
        Task AddRelatie();
    }

    /// <summary>
    /// Read-only summary exposed next to the list of grootboek saldo details.
    /// </summary>
    public interface ISaldoBetalingsMiddelenPresentation : IListPresentation<GrootboekSaldoDetails>
    {
        SaldoBetalingsMiddelenOverview Overview { get; }
    }

    /// <summary>
    /// A list of hours with running totals for hours and kilometres.
    /// </summary>
    public interface IUrenPresentation : IListPresentation<Uur>
    {
        bool HasMultiUserPermission { get; }
        /// <summary>
        /// Untyped selector handed to the view for grouping the list items.
        /// </summary>
        Func<object, object> GroupingFunc { get; }
        UrenFilter UrenFilter { get; }
        double UrenTotal { get; set; }
        double KilometerTotal { get; set; }
        Task OpenUur(Uur selectedUur);
        /// <summary>
        /// Both arguments are optional; onUurSaved is a callback the caller can pass in alongside
        /// the new entry.
        /// </summary>
        Task NewUur(double? aantalUren = null, Action onUurSaved = null);
        Task<ServiceResult<Uur>> CreateUur(Uur uur);
        /// <summary>
        /// Update and delete return a non-generic ServiceResult, whereas CreateUur returns the
        /// created Uur.
        /// </summary>
        Task<ServiceResult> UpdateUur(Uur uur);
        Task<ServiceResult> DeleteUur(Uur uur);
        Task OpenEditUur(Uur selectedUur, UrenFormViewModel.Parameter parameter = null);
        void SaveFilter(Forms.Uren.UrenFilterForm urenForm);
        /// <summary>
        /// Raised for listeners that depend on UrenFilter, which itself has no setter here.
        /// </summary>
        event EventHandler UrenFilterUpdated;
        void ClearFilter();
    }


    /// <summary>
    /// Profit-and-loss overview whose period and group display can be changed from the screen.
    /// </summary>
    /// <summary>
    /// Profit and loss of one month; everything it offers comes from the base.
    /// </summary>
    public interface IWinstEnVerliesMaandOverzichtPresentation : IWinstEnVerliesPresentationBase
    {
    }

    /// <summary>
    /// The period is set through UpdatePeriod and read back through GetSelectedPeriod. ShowGroups
    /// is read-only and changed only through UpdateShowGroups.
    /// </summary>
    public interface IWinstEnVerliesOverzichtPresentation : IWinstEnVerliesPresentationBase
    {
        void UpdatePeriod(Period period);
        Period GetSelectedPeriod();
        void UpdateShowGroups(bool showGroups);
        bool ShowGroups { get; }
    }
}
