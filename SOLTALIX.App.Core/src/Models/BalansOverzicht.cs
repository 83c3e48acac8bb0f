/*
 * Holds a whole balance sheet up to an end date, with its totals, a saldo line and its groups,
 * mapped onto the generic overview interface.
 */
using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class BalansOverzicht : IOverview
    {
        /// <summary>
        /// Because EndDate is the LiteDB key, at most one stored overview exists per end date.
        /// </summary>
        [BsonId]
        public DateTime EndDate { get; set; }
        public double TotalActiva { get; set; }
        public double TotalPassiva { get; set; }
        public BalansOverzichtRegel SaldoRegel { get; set; }
        public IList<BalansGroup> BalansGroups { get; set; }

        public IOverviewItem SaldoItem => SaldoRegel;
        public IEnumerable<IOverviewGroup> Groups => BalansGroups;
        /// <summary>
        /// The non-nullable totals are widened to double? to fit the interface.
        /// </summary>
        public double? TotalLinks => TotalActiva;
        public double? TotalRechts => TotalPassiva;
    }
}
