/*
 * One offerte line as JSON. It holds an OfferteId link, optional EenheidId and ArtikelId, Code and
 * Omschrijving, a TegenrekeningId, an optional KostenplaatsId and a Volgorde string. It also holds
 * unit and line prices in exclusief and inclusief form, Aantal, BtwCode and a Korting with its
 * KortingIsPerc flag. Every amount is stored as sent and the class computes none of them, so
 * keeping the exclusief, inclusief and totaal values consistent is up to whoever fills it.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateUpdateOfferteRegelDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// An absent offerteId reads as 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("offerteId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int OfferteId { get; set; }
        
        /// <summary>
        /// Nullable ids: null means not set and omits the key, as with ArtikelId and
        /// KostenplaatsId.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("eenheidId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> EenheidId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("artikelId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> ArtikelId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("code", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("omschrijving", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }
        
        /// <summary>
        /// Spelled tegenrekeningId here and tegenRekeningId in CreateMutatieRegelDto. Newtonsoft
        /// matches property names case-insensitively on read, but the keys it writes differ.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("tegenrekeningId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TegenrekeningId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("kostenplaatsId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> KostenplaatsId { get; set; }
        
        /// <summary>
        /// Volgorde is a string, so sorting lines by it compares text. For example, "10" sorts
        /// before "9".
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("volgorde", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Volgorde { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        /// <summary>
        /// Both unit price forms are non-nullable doubles; an absent one reads as 0.0, which cannot
        /// be told apart from a real zero price.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("prijsPerEenheidExclusief", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double PrijsPerEenheidExclusief { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("prijsPerEenheidInclusief", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double PrijsPerEenheidInclusief { get; set; }
        
        /// <summary>
        /// The line totals are separate fields, not derived in this class. With Aantal 3 and
        /// PrijsPerEenheidExclusief 10, RegelTotaalExclusief stays whatever was sent rather than
        /// 30.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("regelTotaalExclusief", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double RegelTotaalExclusief { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("regelTotaalInclusief", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double RegelTotaalInclusief { get; set; }
        
        /// <summary>
        /// An absent aantal reads as 0.0, and fractional values are allowed by the double type.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("aantal", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Aantal { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("btwCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BtwCode { get; set; }
        
        /// <summary>
        /// Nullable, so null means no Korting and the key is omitted. Whether the number is read as
        /// a percentage rests on KortingIsPerc below; this class does not interpret it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("korting", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Korting { get; set; }
        
        /// <summary>
        /// Non-nullable flag, so an absent kortingIsPerc reads as false even when Korting is set.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("kortingIsPerc", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool KortingIsPerc { get; set; }
    }
}
