using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// The administraties the user may open.
    /// </summary>
    public class AdministratiesResponse : BaseDto
    {
        [JsonProperty("administraties", NullValueHandling = NullValueHandling.Ignore)]
        public IList<AdministratieDto> Administraties { get; set; } = new List<AdministratieDto>();
    }

    /// <summary>
    /// The client administraties of an accountant.
    /// </summary>
    public class AccountantAdministratiesResponse : BaseDto
    {
        [JsonProperty("administraties", NullValueHandling = NullValueHandling.Ignore)]
        public IList<AccountantAdministratieDto> Administraties { get; set; } = new List<AccountantAdministratieDto>();
    }
}
