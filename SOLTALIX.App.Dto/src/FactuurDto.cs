/*
 * Models one invoice row of the paged invoice overview, without its lines, as it travels as JSON.
 * Most fields are nullable and marked to be skipped when null. The ids, the print and mail flags
 * and the two counters are plain value types, so they are always written and read as 0 or false
 * when the JSON omits them.
 */
using System;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// An invoice as listed in the paged overview (no lines).
    /// </summary>
    public class FactuurDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// When this is null the key is left out of the JSON. When the JSON holds an explicit null
        /// it is not applied, so the property keeps whatever value it already had.
        /// </summary>
        [JsonProperty("factuurNummer", NullValueHandling = NullValueHandling.Ignore)]
        public string FactuurNummer { get; set; }

        [JsonProperty("factuurDatum", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? FactuurDatum { get; set; }

        [JsonProperty("relatieId")]
        public int RelatieId { get; set; }

        [JsonProperty("relatieNaam", NullValueHandling = NullValueHandling.Ignore)]
        public string RelatieNaam { get; set; }

        /// <summary>
        /// The two amounts are separate nullable values. Nothing here derives one from the other,
        /// so the inclusive amount must arrive from the JSON.
        /// </summary>
        [JsonProperty("bedragExclusief", NullValueHandling = NullValueHandling.Ignore)]
        public double? BedragExclusief { get; set; }

        [JsonProperty("bedragInclusief", NullValueHandling = NullValueHandling.Ignore)]
        public double? BedragInclusief { get; set; }

        /// <summary>
        /// This is a nullable timestamp rather than a flag, so a missing key and an explicit null
        /// both leave it null.
        /// </summary>
        [JsonProperty("verwerkt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Verwerkt { get; set; }

        [JsonProperty("printFactuur")]
        public bool PrintFactuur { get; set; }

        [JsonProperty("mailFactuur")]
        public bool MailFactuur { get; set; }

        /// <summary>
        /// The counters are plain ints without null handling, so an invoice that was never printed
        /// or mailed still sends 0.
        /// </summary>
        [JsonProperty("printCount")]
        public int PrintCount { get; set; }

        [JsonProperty("mailCount")]
        public int MailCount { get; set; }
    }
}
