/*
 * Voortgang entry as JSON: Id, a VoortgangsoortId, and free-text Onderwerp and Body.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateUpdateOfferteVoortgangDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// A missing id reads as 0, and a JSON null throws on deserialization; voortgangsoortId
        /// below follows the same rules.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        /// <summary>
        /// The key is voortgangsoortId with a lowercase s, and output uses this exact spelling.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("voortgangsoortId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int VoortgangsoortId { get; set; }
        
        /// <summary>
        /// Onderwerp and Body may be null or absent; null values are left out when serialized.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("onderwerp", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Onderwerp { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("body", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Body { get; set; }
    }
}
