/*
 * Payment account balances shaped for the shared IOverview view. Only the right-hand total is
 * filled (from Totaal), there is no saldo line, and groups carry no key, label or subtotals.
 */
using LiteDB;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models.View
{
    public class SaldoBetalingsMiddelenOverview : IOverview
    {       
        public double Totaal { get; set; }
        public IOverviewItem SaldoItem => null;
        public IEnumerable<IOverviewGroup> Groups { get; set; }
        public double? TotalLinks => null;
        public double? TotalRechts => Totaal;
    }
    public class SaldoBetalingsMiddelenGroup : IOverviewGroup
    {
        public List<GrootboekSaldoDetails> GrootBoekSaldoDetails { get; set; }
        public string GroupKey => null;
        public string GroupLabel => null;
        public double? TotaalLinks => null;
        public double? TotaalRechts => null;
        /// <summary>
        /// Passes the detail list straight through as overview items, so it is null whenever
        /// GrootBoekSaldoDetails is null.
        /// </summary>
        public IEnumerable<IOverviewItem> Items => GrootBoekSaldoDetails;
        public string TotaalText => string.Empty;
    }
}
