/*
 * Three-level shape for a two-column report: an overview holds a balance item and groups, and each
 * group holds items. Every level carries nullable left and right amounts, so a missing amount is
 * null rather than zero.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models.View
{
    public interface IOverview
    {
        IOverviewItem SaldoItem { get; }
        IEnumerable<IOverviewGroup> Groups { get; }
        double? TotalLinks { get; }
        double? TotalRechts { get; }
    }

    public interface IOverviewGroup
    {
        string GroupKey { get; }
        string GroupLabel { get; }
        double? TotaalLinks { get; }
        double? TotaalRechts { get; }
        IEnumerable<IOverviewItem> Items { get; }
        string TotaalText { get; }
    }

    public interface IOverviewItem
    {
        string Code { get; }
        string Omschrijving { get; }
        double? BedragLinks { get; }
        double? BedragRechts { get; }
    }
}
