/*
 * Receives the response with the number of subscriptions that use direct debit.
 */
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class AbonnementWithIncassoCountResponseDto : BaseDto
    {
        /// <summary>
        /// Not nullable, so a missing value in the JSON leaves 0.
        /// </summary>
        [JsonProperty("abonnementWithIncassoCount")]
        public int AbonnementWithIncassoCount { get; set; }
    }
}
