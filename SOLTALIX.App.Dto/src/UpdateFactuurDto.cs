using System.Collections.Generic;
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// An invoice update: the invoice fields, with the line changes in three lists instead of
    /// FactuurRegels (which is sent as null).
    /// </summary>
    public class UpdateFactuurDto : CreateFactuurDto
    {
        [JsonProperty("regelsToAdd", NullValueHandling = NullValueHandling.Ignore)]
        public IList<FactuurRegelDto> RegelsToAdd { get; set; }

        [JsonProperty("regelsToUpdate", NullValueHandling = NullValueHandling.Ignore)]
        public IList<FactuurRegelDto> RegelsToUpdate { get; set; }

        [JsonProperty("regelsToDelete", NullValueHandling = NullValueHandling.Ignore)]
        public IList<int> RegelsToDelete { get; set; }
    }
}
