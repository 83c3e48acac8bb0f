using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A progress note on a quote, as the server returns it.
    /// </summary>
    public class OfferteVoortgangDto : CreateUpdateOfferteVoortgangDto
    {
        [JsonProperty("datum")]
        public DateTime Datum { get; set; }

        [JsonProperty("voortgangsoortNaam")]
        public string VoortgangsoortNaam { get; set; }
    }

    public class OfferteVoortgangDetailsDto : OfferteVoortgangDto
    {
    }

    /// <summary>
    /// All progress notes of one quote.
    /// </summary>
    public class OfferteVoortgangResponseDto : BaseDto
    {
        [JsonProperty("offerteId")]
        public int OfferteId { get; set; }

        [JsonProperty("voortgang", NullValueHandling = NullValueHandling.Ignore)]
        public IList<OfferteVoortgangDto> Voortgang { get; set; }
    }
}
