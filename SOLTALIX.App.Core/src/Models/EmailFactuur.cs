/*
 * Describes an invoice email, adding a UBL flag and an invoice id that is not persisted.
 */
using LiteDB;

namespace SOLTALIX.App.Core.Models
{
    public class EmailFactuur : BaseEmailModel
    {
        public bool FactuurUbl { get; set; }
        [BsonIgnore]
        public int FactuurId { get; set; }
    }
}
