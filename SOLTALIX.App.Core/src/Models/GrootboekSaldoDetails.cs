using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    /// <summary>
    /// Current balance of one ledger account (a bank or cash account on the dashboard), stored in
    /// LiteDB under GrootboekId; as an overview line the balance is the right-hand amount.
    /// </summary>
    public class GrootboekSaldoDetails : IOverviewItem
    {
        [BsonId(false)] public int GrootboekId { get; set; }
        public string Code { get; set; }
        public string Omschrijving { get; set; }
        public double Saldo { get; set; }

        [BsonIgnore]
        public double? BedragLinks => null;

        [BsonIgnore]
        public double? BedragRechts => Saldo;
    }
}
