using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A whole quote as the server returns it: the fields that are sent, plus the names behind
    /// the ids, the totals and who created it when.
    /// </summary>
    public class OfferteDetailsDto : CreateOfferteDto
    {
        [JsonProperty("relatieNaam", NullValueHandling = NullValueHandling.Ignore)]
        public string RelatieNaam { get; set; }

        [JsonProperty("statusDisplayName", NullValueHandling = NullValueHandling.Ignore)]
        public string StatusDisplayName { get; set; }

        [JsonProperty("behandelGebruikerNaam", NullValueHandling = NullValueHandling.Ignore)]
        public string BehandelGebruikerNaam { get; set; }

        [JsonProperty("aanmaakDatum", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AanmaakDatum { get; set; }

        [JsonProperty("aanmaakGebruikerNaam", NullValueHandling = NullValueHandling.Ignore)]
        public string AanmaakGebruikerNaam { get; set; }

        [JsonProperty("bedragExclusief")]
        public double BedragExclusief { get; set; }

        [JsonProperty("bedragInclusief")]
        public double BedragInclusief { get; set; }

        [JsonProperty("totalsPerBtwCode", NullValueHandling = NullValueHandling.Ignore)]
        public IList<TotalsPerBtwCodeDto> TotalsPerBtwCode { get; set; }
    }

    /// <summary>
    /// A quote update carries the same fields as a new quote; the id says which one.
    /// </summary>
    public class UpdateOfferteDto : CreateOfferteDto
    {
    }
}
