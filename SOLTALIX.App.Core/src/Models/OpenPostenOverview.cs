/*
 * Small dashboard totals: open amounts to receive and to pay, the balance of payment accounts, and
 * monthly results for this year and last year.
 */
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Enums;
using LiteDB;
using System;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models
{
    public class OpenPostenOverview
    {
        public double? OpenPostenTeOntvangen { get; set; }
        public double? OpenPostenTeBetalen { get; set; }
    }

    public class BetalingsmiddelenOverview
    {
        public double? SaldoBetalingsmiddelen { get; set; }
    }

    public class WinstVerliesComparison
    {
        public IList<MaandResultaat> ThisYear { get; set; }
        public IList<MaandResultaat> PreviousYear { get; set; }
    }

    public class MaandResultaat
    {
        public decimal? Saldo { get; set; }
        public int Jaar { get; set; }

        public int Maand { get; set; }

        /// <summary>
        /// Computed on every read. Jaar must be 1–9999 and Maand 1–12, or new DateTime throws; for
        /// example, a default Jaar of 0 throws.
        /// </summary>
        public DateTime Date => new DateTime(Jaar, Maand, 1).ToUtcDate();

    }
}
