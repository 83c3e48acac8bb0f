/*
 * Holds one group of balance-sheet lines with its activa and passiva totals, and exposes them
 * through the generic overview-group interface.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class BalansGroup : IOverviewGroup
    {
        public string GroupKey { get; set; }
        public string GroupLabel { get; set; }
        public double? TotalActiva { get; set; }
        public double? TotalPassiva { get; set; }
        public IList<BalansOverzichtRegel> BalansRegels { get; set; }

        /// <summary>
        /// Not stored in LiteDB because it is built from GroupLabel each time; a label of X gives
        /// "Totaal X".
        /// </summary>
        [BsonIgnore]
        public string TotaalText => "Totaal " + GroupLabel;
        /// <summary>
        /// Activa go to the left column and passiva to the right.
        /// </summary>
        public double? TotaalLinks => TotalActiva;
        public double? TotaalRechts => TotalPassiva;
        public IEnumerable<IOverviewItem> Items => BalansRegels;
    }
}
