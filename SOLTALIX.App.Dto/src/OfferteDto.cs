/*
 * Models one quote row of the paged quote overview, without its lines. Unlike FactuurDto, the
 * dates and both amounts are non-nullable. They are therefore always serialized, and are read as
 * DateTime.MinValue or 0 when missing. The status travels twice, as an id and as a ready-to-show
 * name.
 */
using System;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A quote as listed in the paged overview (no lines).
    /// </summary>
    public class OfferteDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("offerteNummer", NullValueHandling = NullValueHandling.Ignore)]
        public string OfferteNummer { get; set; }

        /// <summary>
        /// Without a date in the JSON, this keeps DateTime.MinValue. Vervaldatum behaves the same
        /// way.
        /// </summary>
        [JsonProperty("datum")]
        public DateTime Datum { get; set; }

        [JsonProperty("vervaldatum")]
        public DateTime Vervaldatum { get; set; }

        [JsonProperty("relatieId")]
        public int RelatieId { get; set; }

        [JsonProperty("relatieNaam", NullValueHandling = NullValueHandling.Ignore)]
        public string RelatieNaam { get; set; }

        /// <summary>
        /// StatusId is always sent. StatusDisplayName is only present when not null, so the two can
        /// disagree if only the id is set.
        /// </summary>
        [JsonProperty("statusId")]
        public int StatusId { get; set; }

        [JsonProperty("statusDisplayName", NullValueHandling = NullValueHandling.Ignore)]
        public string StatusDisplayName { get; set; }

        [JsonProperty("bedragExclusief")]
        public double BedragExclusief { get; set; }

        [JsonProperty("bedragInclusief")]
        public double BedragInclusief { get; set; }
    }
}
