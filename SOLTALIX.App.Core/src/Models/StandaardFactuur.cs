/*
 * A reusable invoice template stored in LiteDB by Id, holding a name, a layout id, whether prices
 * include VAT, and preset lines.
 */
using SOLTALIX.App.Core.Models.Enums;
using LiteDB;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models
{

    public class StandaardFactuur 
    {
        [BsonId] public int Id { get; set; }

        public string StandaardFactuurNaam { get; set; }

        public int FactuurSjabloonId { get; set; }

        public InclusiefExclusiefBtw InclusiefExclusiefBtw { get; set; }

        public IList<ProductDienstRegel> FactuurRegels { get; set; }
    }
}
