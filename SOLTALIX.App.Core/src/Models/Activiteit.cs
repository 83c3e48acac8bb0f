/*
 * Holds one activity record for LiteDB: name, descriptions, optional hourly and per-kilometre
 * rates, billability, VAT code, optional ledger and cost-centre links, and an active flag.
 */
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class Activiteit
    {
        /// <summary>
        /// LiteDB uses Id as the document key.
        /// </summary>
        [BsonId]
        public int Id { get; set; }
        public string Naam { get; set; }
        public string Omschrijving { get; set; }
        public string FactuurOmschrijving { get; set; }
        public double? Uurtarief { get; set; }
        public double? Kilometertarief { get; set; }
        public bool Facturabel { get; set; }
        public string BtwCode { get; set; }
        public int? GrootboekRekeningId { get; set; }
        public int? KostenplaatsId { get; set; }
        public bool Actief { get; set; }
    }
}
