/*
 * Holds one article for LiteDB: code, description, optional unit, VAT code, ledger and cost-centre
 * links, and both inclusive and exclusive prices.
 */
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class Artikel
    {
        [BsonId]
        public int Id { get; set; }
        public string Code { get; set; }
        public string Omschrijving { get; set; }
        public int? EenheidId { get; set; }
        public string BtwCode { get; set; }
        public int? GrootboekrekeningId { get; set; }
        public int? KostenplaatsId { get; set; }
        /// <summary>
        /// Both prices are nullable, and nothing in this class keeps them consistent with each
        /// other.
        /// </summary>
        public double? PrijsInclusief { get; set; }
        public double? PrijsExclusief { get; set; }
        public bool InclPrijsIsLeading { get; set; }
    }
}
