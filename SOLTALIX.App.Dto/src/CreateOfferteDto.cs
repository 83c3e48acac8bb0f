/*
 * Offerte payload as JSON. It holds the OfferteRegelDto lines, plain int ids for relatie,
 * behandelgebruiker, status and sjabloon, and Kenmerk, NotitieIntern and NotitiePubliek strings.
 * It also carries Vervaldatum and Datum, OfferteNummer and the InclusiefBtw flag. Value types are
 * always serialized, while null strings and a null list are omitted.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateOfferteDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// Uses OfferteRegelDto rather than CreateUpdateOfferteRegelDto; a null or absent list is
        /// accepted.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("offerteRegels", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<OfferteRegelDto> OfferteRegels { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        /// <summary>
        /// RelatieId, BehandelGebruikerId, StatusId and SjabloonId are plain ints, so any absent
        /// one becomes 0 and a JSON null throws.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("relatieId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int RelatieId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("behandelGebruikerId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int BehandelGebruikerId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("statusId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int StatusId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("kenmerk", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Kenmerk { get; set; }
        
        /// <summary>
        /// Non-nullable DateTime: an absent vervaldatum leaves DateTime.MinValue instead of raising
        /// an error, so a check for a real date must look for that value. Datum below behaves the
        /// same.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("vervaldatum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime Vervaldatum { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("sjabloonId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int SjabloonId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("notitieIntern", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NotitieIntern { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("notitiePubliek", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NotitiePubliek { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("datum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime Datum { get; set; }
        
        /// <summary>
        /// A null OfferteNummer is omitted from output.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("offerteNummer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OfferteNummer { get; set; }
        
        /// <summary>
        /// The key is inclusiefBtw, not the isInclusiefBtw used by CreateFactuurDto and
        /// CreateMutatieDto, so mapping by JSON name will not match.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("inclusiefBtw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool InclusiefBtw { get; set; }
    }
}
