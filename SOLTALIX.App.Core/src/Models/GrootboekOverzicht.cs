using System;
using System.Collections.Generic;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// One page of the journal lines of a ledger account, with the account's balance and, on the
    /// last page, the opening balance line.
    /// </summary>
    public class GrootboekOverzicht
    {
        public IList<GrootboekOverzichtRegel> Items { get; set; }
        public GrootboekOverzichtRegel OpeningsSaldoRegel { get; set; }
        public double Saldo { get; set; }
    }

    /// <summary>
    /// One journal line of a ledger account; the opening balance line has Type "OPENINGSSALDO".
    /// </summary>
    public class GrootboekOverzichtRegel
    {
        public int MutatieNummer { get; set; }
        public DateTime? Datum { get; set; }
        public string FactuurNummer { get; set; }
        public string Omschrijving { get; set; }
        public double Bedrag { get; set; }
        public string Type { get; set; }

        [BsonIgnore]
        public bool IsOpeningsSaldoRegel => Type == "OPENINGSSALDO";
    }
}
