/*
 * Binds one ledger account to its JSON through Newtonsoft.Json attribute names.
 */
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// One account (grootboekrekening) of the chart of accounts.
    /// </summary>
    public class GrootboekDto : BaseDto
    {
        /// <summary>
        /// With no Required setting, JSON lacking "id" leaves Id at 0.
        /// </summary>
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// A null code is left out when writing, and a JSON null is skipped when reading.
        /// </summary>
        [JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }

        [JsonProperty("omschrijving", NullValueHandling = NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }
    }
}
