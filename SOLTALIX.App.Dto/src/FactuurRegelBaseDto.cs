/*
 * Holds the amount fields shared by every invoice line, and FactuurRegelDto builds on it. The
 * quantity and both line totals are plain doubles, so they are always serialized and read as 0
 * when absent. Unit prices and the discount are nullable and omitted when null.
 */
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class FactuurRegelBaseDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("aantal")]
        public double Aantal { get; set; }

        [JsonProperty("btwCode", NullValueHandling = NullValueHandling.Ignore)]
        public string BtwCode { get; set; }

        [JsonProperty("prijsPerEenheidExclusief", NullValueHandling = NullValueHandling.Ignore)]
        public double? PrijsPerEenheidExclusief { get; set; }

        [JsonProperty("prijsPerEenheidInclusief", NullValueHandling = NullValueHandling.Ignore)]
        public double? PrijsPerEenheidInclusief { get; set; }

        /// <summary>
        /// The discount is read together with KortingIsPerc. The same number means a percentage
        /// when that flag is true.
        /// </summary>
        [JsonProperty("korting", NullValueHandling = NullValueHandling.Ignore)]
        public double? Korting { get; set; }

        /// <summary>
        /// This flag defaults to false, so a discount sent without it is read with the flag false.
        /// </summary>
        [JsonProperty("kortingIsPerc")]
        public bool KortingIsPerc { get; set; }

        /// <summary>
        /// The line totals are stored values and are not computed from quantity, price or discount
        /// in this type.
        /// </summary>
        [JsonProperty("regelTotaalExclusief")]
        public double RegelTotaalExclusief { get; set; }

        [JsonProperty("regelTotaalInclusief")]
        public double RegelTotaalInclusief { get; set; }
    }
}
