/*
 * Invoice list contract: on top of the shared list operations it adds search and a saved filter,
 * create, update, delete and duplicate, PDF viewing, totals calculation and emailing.
 */
using SOLTALIX.App.Core.Forms.Facturen;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Models.Service;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using SOLTALIX.App.Core.ViewModels.Facturen;

namespace SOLTALIX.App.Core.Presentation.Interfaces
{
    public interface IFacturenPresentation : IListPresentation<Factuur>
    {
        Task NewFactuur();
        IMvxLanguageBinder TextSource { get; }
        Task<ServiceResult<Factuur>> Create(Factuur factuur);
        FactuurFilter FactuurFilter { get; set; }
        string SearchTerm { get; set; }
        void SaveFilter(FactuurFilterForm filter);
        void ClearFilter();
        /// <summary>
        /// Deletes one invoice by id, beside the inherited Delete for selected objects.
        /// </summary>
        Task<ServiceResult> Delete(int factuurId);
        Task OpenPdf(Factuur factuur);
        Task OpenEdit(int factuurId, FactuurFormViewModel.OnSaveFactuurDelegate onCompleteAction);
        Task OpenDuplicate(int factuurId, FactuurFormViewModel.OnSaveFactuurDelegate onCompleteAction);
        /// <summary>
        /// Update carries separate id lists for edited and deleted invoice lines, so callers have
        /// to track changes line by line.
        /// </summary>
        Task<ServiceResult<Factuur>> Update(Factuur factuur, List<int> editedFactuurRegelIds, List<int> deletedFactuurRegelIds);
        Task<ServiceResult<Factuur>> GetFromCache(int id);
        /// <summary>
        /// Totals are worked out from the lines plus whether their amounts include or exclude VAT,
        /// given as the first argument.
        /// </summary>
        Task<ServiceResult<FactuurTotalsResult>> CalculateFactuurTotals(InclusiefExclusiefBtw inclusiefExclusiefBtw, IList<ProductDienstRegel> factuurRegels);
        /// <summary>
        /// afterSendAction receives the updated invoice, and fromAdd and fromDetails give the screen it
        /// was opened from.
        /// </summary>
        Task EmailFactuur(int factuurId, string emailAddress, bool fromAdd, Action<Factuur> afterSendAction = null, bool fromDetails = false);
        /// <summary>
        /// SendEmail takes a full EmailFactuur model, while EmailFactuur above takes only an
        /// invoice id and an address.
        /// </summary>
        Task<ServiceResult<Factuur>> SendEmail(EmailFactuur emailModel, bool fromAdd);
    }
}
