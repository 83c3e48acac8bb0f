/*
 * Holds one balance-sheet line for a ledger account: order, line type, grouping data, and an
 * activa or passiva amount, exposed as a generic overview item.
 */
using SOLTALIX.App.Core.Models.View;
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class BalansOverzichtRegel : IOverviewItem
    {
        /// <summary>
        /// The ledger id serves as the LiteDB key for this line.
        /// </summary>
        [BsonId]
        public int GrootboekId { get; set; }
        public int Order { get; set; }
        public string Linetype { get; set; }
        public string Group { get; set; }
        public string Code { get; set; }
        public string Omschrijving { get; set; }
        public double? Activa { get; set; }
        public double? Passiva { get; set; }
        public string GroupingKey { get; set; }
        /// <summary>
        /// Activa feed the left column and passiva the right, matching BalansGroup.
        /// </summary>
        public double? BedragLinks => Activa;
        public double? BedragRechts => Passiva;
    }
}
