/*
 * Models one line of a ledger overview. The mutation number and the amount are value types and are
 * always serialized. Date, invoice number, description and type are optional and omitted when
 * null. The type string marks special lines, such as the opening balance, instead of using a
 * separate class.
 */
using System;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class GrootboekOverzichtRegelDto : BaseDto
    {
        [JsonProperty("mutatieNummer")]
        public int MutatieNummer { get; set; }

        [JsonProperty("datum", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Datum { get; set; }

        [JsonProperty("factuurNummer", NullValueHandling = NullValueHandling.Ignore)]
        public string FactuurNummer { get; set; }

        [JsonProperty("omschrijving", NullValueHandling = NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }

        /// <summary>
        /// Bedrag is not nullable, so a line with no amount is still sent with 0.
        /// </summary>
        [JsonProperty("bedrag")]
        public double Bedrag { get; set; }

        /// <summary>
        /// "OPENINGSSALDO" marks the opening balance line.
        /// </summary>
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }
    }
}
