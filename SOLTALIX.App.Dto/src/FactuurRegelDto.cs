/*
 * Adds the reference and descriptive fields to the shared line amounts from FactuurRegelBaseDto.
 * The optional links are nullable and dropped when null. The contra-account id is a plain int, so
 * it is always sent.
 */
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    public class FactuurRegelDto : FactuurRegelBaseDto
    {
        [JsonProperty("eenheidId", NullValueHandling = NullValueHandling.Ignore)]
        public int? EenheidId { get; set; }

        [JsonProperty("artikelId", NullValueHandling = NullValueHandling.Ignore)]
        public int? ArtikelId { get; set; }

        [JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }

        [JsonProperty("omschrijving", NullValueHandling = NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }

        /// <summary>
        /// This is not nullable, so a line without it is sent with 0 rather than omitting the key.
        /// </summary>
        [JsonProperty("tegenrekeningId")]
        public int TegenrekeningId { get; set; }

        [JsonProperty("kostenplaatsId", NullValueHandling = NullValueHandling.Ignore)]
        public int? KostenplaatsId { get; set; }

        /// <summary>
        /// The ordering value is a string. Comparing "10" and "9" as text puts "10" first.
        /// </summary>
        [JsonProperty("volgorde", NullValueHandling = NullValueHandling.Ignore)]
        public string Volgorde { get; set; }
    }
}
