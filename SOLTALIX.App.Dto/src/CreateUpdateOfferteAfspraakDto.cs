/*
 * Afspraak data for an offerte as JSON: Id, Datum, MedewerkerId, Onderwerp, Body and an optional
 * AfgehandeldDatum.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateUpdateOfferteAfspraakDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        /// <summary>
        /// Non-nullable: an absent datum leaves DateTime.MinValue, while a JSON null is rejected.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("datum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime Datum { get; set; }
        
        /// <summary>
        /// An absent medewerkerId reads as 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("medewerkerId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int MedewerkerId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("onderwerp", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Onderwerp { get; set; }
        
        /// <summary>
        /// Onderwerp and Body are free strings with no length or format check in this class.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("body", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Body { get; set; }
        
        /// <summary>
        /// The only nullable date here: null means no AfgehandeldDatum and drops the key from
        /// output, unlike Datum above.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("afgehandeldDatum", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> AfgehandeldDatum { get; set; }
    }
}
