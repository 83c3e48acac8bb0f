/*
 * Gathers the details of one direct-debit mandate. Unlike most types here it does not derive from
 * BaseDto. Every text field and the signing date are nullable and omitted when null. The mandate
 * kind is a non-nullable enum, so it is always serialized and defaults to the enum's zero value
 * when not set. The description is split into three separate line fields rather than one list.
 */
using System;
using Newtonsoft.Json;
using SOLTALIX.App.Core.Models.Enums;

namespace SOLTALIX.App.Dto
{
    public class IncassoGegevensDto
    {
        [JsonProperty("naam", NullValueHandling = NullValueHandling.Ignore)]
        public string Naam { get; set; }

        [JsonProperty("plaats", NullValueHandling = NullValueHandling.Ignore)]
        public string Plaats { get; set; }

        [JsonProperty("iban", NullValueHandling = NullValueHandling.Ignore)]
        public string Iban { get; set; }

        [JsonProperty("machtigingKenmerk", NullValueHandling = NullValueHandling.Ignore)]
        public string MachtigingKenmerk { get; set; }

        /// <summary>
        /// Non-nullable, so leaving it unset sends the enum's first (zero) value rather than
        /// omitting it.
        /// </summary>
        [JsonProperty("machtigingSoort")]
        public SepaMachtigingSoort MachtigingSoort { get; set; }

        [JsonProperty("datumOndertekening", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DatumOndertekening { get; set; }

        /// <summary>
        /// The three description lines are independent, so any of them can be null and dropped
        /// while the others are sent.
        /// </summary>
        [JsonProperty("omschrijvingRegel1", NullValueHandling = NullValueHandling.Ignore)]
        public string OmschrijvingRegel1 { get; set; }

        [JsonProperty("omschrijvingRegel2", NullValueHandling = NullValueHandling.Ignore)]
        public string OmschrijvingRegel2 { get; set; }

        [JsonProperty("omschrijvingRegel3", NullValueHandling = NullValueHandling.Ignore)]
        public string OmschrijvingRegel3 { get; set; }
    }
}
