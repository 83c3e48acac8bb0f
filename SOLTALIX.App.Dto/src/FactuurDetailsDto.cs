using System.Collections.Generic;
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A whole invoice as the server returns it: the fields that are sent on create, plus the
    /// totals per btw code.
    /// </summary>
    public class FactuurDetailsDto : CreateFactuurDto
    {
        [JsonProperty("totalsPerBtwCode", NullValueHandling = NullValueHandling.Ignore)]
        public IList<TotalsPerBtwCodeDto> TotalsPerBtwCode { get; set; }
    }
}
