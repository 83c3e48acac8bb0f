/*
 * Holds the address of one KvK establishment as separate parts. Every field is a nullable string,
 * so any missing part is left out of the JSON instead of being sent as an empty value. A full
 * address therefore has to be assembled by the reader from whichever parts arrive.
 */
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// The address of one KvK establishment (vestiging).
    /// </summary>
    public class KvkAdresDto : BaseDto
    {
        [JsonProperty("straatnaam", NullValueHandling = NullValueHandling.Ignore)]
        public string Straatnaam { get; set; }

        /// <summary>
        /// The house number is a string and its addition is a separate field, so a number and its
        /// suffix travel apart.
        /// </summary>
        [JsonProperty("huisnummer", NullValueHandling = NullValueHandling.Ignore)]
        public string Huisnummer { get; set; }

        [JsonProperty("huisnummerToevoeging", NullValueHandling = NullValueHandling.Ignore)]
        public string HuisnummerToevoeging { get; set; }

        [JsonProperty("postcode", NullValueHandling = NullValueHandling.Ignore)]
        public string Postcode { get; set; }

        [JsonProperty("plaats", NullValueHandling = NullValueHandling.Ignore)]
        public string Plaats { get; set; }

        [JsonProperty("land", NullValueHandling = NullValueHandling.Ignore)]
        public string Land { get; set; }
    }
}
