/*
 * Produces invoice totals for display. CalculateFactuurTotals returns zero totals for a null or
 * empty line list. Otherwise it asks IFacturenService for the calculation and rebuilds the
 * returned rows with GetTotalsForDisplay. When the logged-in user's current administration is
 * VAT-liable, that method surrounds the per-code rows with the excl and incl total rows; otherwise
 * it replaces them with one bold total row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Service;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using MvvmCross;

namespace SOLTALIX.App.Core.Utils
{
    public static class TotalsPresentationHelper
    {
        public static async Task<ServiceResult<FactuurTotalsResult>> CalculateFactuurTotals(InclusiefExclusiefBtw inclusiefExclusiefBtw, IList<ProductDienstRegel> factuurRegels)
        {
            if (factuurRegels == null)
            {
                factuurRegels = new List<ProductDienstRegel>();
            }

            // No service call is made for an empty list, and the result still holds a non-null,
            // empty line list.
            if (factuurRegels.Count == 0)
            {
                return ServiceResult.SuccessResult(new FactuurTotalsResult
                {
                    TotalsRows = new List<ITotalsRow>(),
                    TotaalExclusiefBtw = 0,
                    TotaalInclusiefBtw = 0,
                    FactuurRegels = factuurRegels
                });
            }

            var calculationResult = await Mvx.IoCProvider.Resolve<IFacturenService>().CalculateFactuurTotals(inclusiefExclusiefBtw, factuurRegels);

            if (!calculationResult.Success)
            {
                // A failed calculation is returned as it is, so its error reaches the caller.
                return calculationResult;
            }

            var factuurTotals = calculationResult.Result;
            factuurTotals.TotalsRows = GetTotalsForDisplay(factuurTotals.TotalsRows, factuurTotals.TotaalExclusiefBtw, factuurTotals.TotaalInclusiefBtw);

            return ServiceResult.SuccessResult(calculationResult.Result);
        }

        public static List<ITotalsRow> GetTotalsForDisplay(IList<ITotalsRow> totalsForBtwCodes, double? bedragExclusief, double? bedragInclusief)
        {
            if (totalsForBtwCodes == null)
            {
                totalsForBtwCodes = new List<ITotalsRow>();
            }

            // Requires a logged-in user with a current administration; this flag decides the row
            // layout.
            var isBtwPlichtig = Mvx.IoCProvider.Resolve<IUserService>().LoggedInUser.CurrentAdministratie.IsBtwPlichtig;

            // The rows are copied, so the list passed in is not changed. A null amount is shown as
            // 0.
            var result = new List<ITotalsRow>(totalsForBtwCodes);

            var textProvider = new EbLanguageBinder("SOLTALIX.App", "Shared");
            var facturenTextProvider = new EbLanguageBinder("SOLTALIX.App", "Facturen");

            var totaalExclBtw = new FactuurTotalsRow
            {
                DisplayName = isBtwPlichtig ? facturenTextProvider.GetText("BedragExclusief") : textProvider.GetText("Total"),
                TotaalBedrag = bedragExclusief.GetValueOrDefault(),
                UseBoldText = !isBtwPlichtig
            };

            // VAT-liable: excl total, then each VAT-code row, then the bold incl total. Otherwise:
            // one bold row labelled with the shared "Total" text, showing the excl amount.
            if (isBtwPlichtig)
            {
                result.Insert(0, totaalExclBtw);
                result.Add(new FactuurTotalsRow
                {
                    DisplayName = facturenTextProvider.GetText("BedragInclusief"),
                    TotaalBedrag = bedragInclusief.GetValueOrDefault(),
                    UseBoldText = true
                });
            }
            else
            {
                // For users who are not VAT-liable, the VAT-code rows are dropped entirely.
                result = new List<ITotalsRow> {totaalExclBtw};
            }

            return result;
        }

    }
}
