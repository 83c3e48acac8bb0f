/*
 * Profit and loss report models fitted to the shared IOverview interfaces. Losses always go to the
 * left column (Links) and profits to the right (Rechts), at report, group and line level. The
 * report is stored in LiteDB by a string Key and each line by its ledger id. The left and right
 * aliases are marked [BsonIgnore], so only the Winst and Verlies fields are stored.
 */
using System.Collections.Generic;
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class WinstEnVerliesGroup : IOverviewGroup
    {
        public string GroupKey { get; set; }

        public string GroupLabel { get; set; }


        public double? TotalWinst { get; set; }
        public double? TotalVerlies { get; set; }
        public IList<WinstEnVerliesOverzichtRegel> WinstEnVerliesRegels { get; set; }

        /// <summary>
        /// With a null GroupLabel this gives "Totaal " followed by nothing.
        /// </summary>
        [BsonIgnore]
        public string TotaalText => "Totaal " + GroupLabel;

        /// <summary>
        /// Left total is loss, right total is profit, matching the line and report mappings.
        /// </summary>
        [BsonIgnore]
        public double? TotaalLinks => TotalVerlies;

        [BsonIgnore]
        public double? TotaalRechts => TotalWinst;
        [BsonIgnore]
        public IEnumerable<IOverviewItem> Items => WinstEnVerliesRegels;
    }

    public class WinstEnVerliesOverzicht : IOverview
    {
        [BsonId] public string Key { get; set; }

        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }

        public double TotalVerlies { get; set; }
        public double TotalWinst { get; set; }
        public WinstEnVerliesOverzichtRegel SaldoRegel { get; set; }
        public IList<WinstEnVerliesGroup> WinstEnVerliesGroups { get; set; }

        /// <summary>
        /// Groups and SaldoItem are views of the stored properties under the overview interface
        /// names.
        /// </summary>
        public IEnumerable<IOverviewGroup> Groups => WinstEnVerliesGroups;
        public IOverviewItem SaldoItem => SaldoRegel;

        public double? TotalLinks => TotalVerlies;
        public double? TotalRechts => TotalWinst;
    }

    public class WinstEnVerliesOverzichtRegel : IOverviewItem
    {
        [BsonId] public int GrootboekId { get; set; }

        public string Code { get; set; }

        public string Omschrijving { get; set; }

        public double? BedragVerlies { get; set; }

        public double? BedragWinst { get; set; }

        /// <summary>
        /// Same mapping as the group: loss on the left, profit on the right.
        /// </summary>
        [BsonIgnore]
        public double? BedragLinks => BedragVerlies;
        [BsonIgnore]
        public double? BedragRechts => BedragWinst;
    }
}
