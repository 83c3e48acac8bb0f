/*
 * The result of a totals calculation for an invoice: display rows, the invoice lines used, and
 * totals with and without VAT.
 */
using SOLTALIX.App.Core.Models.View;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models.Service
{
    public class FactuurTotalsResult
    {
        public IList<ITotalsRow> TotalsRows { get; set; }

        public IList<ProductDienstRegel> FactuurRegels { get; set; }

        public double? TotaalInclusiefBtw { get; set; }
        public double? TotaalExclusiefBtw { get; set; }
    }
}
