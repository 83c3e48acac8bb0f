/*
 * Full factuur payload as JSON. It holds settings such as relatie, betalingstermijn, sjabloon and
 * Btw mode, the FactuurRegelDto lines, and nested BoekhoudGegevensDto and IncassoGegevensDto
 * objects. The same object also carries Id, FactuurNummer, two bedrag totals, dates, print and
 * mail flags and counters. Every property has an explicit JSON name, so renaming a C# property
 * does not change the wire format but editing an attribute string does. Value-type properties are
 * never null and always serialized, while reference and Nullable properties are omitted when null.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateFactuurDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// DisallowNull on a reference type: the key may be left out, leaving BoekhoudGegevens
        /// null, but sending null explicitly throws during deserialization. Consumers still need a
        /// null check.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("boekhoudGegevens", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public BoekhoudGegevensDto BoekhoudGegevens { get; set; }
        
        /// <summary>
        /// A missing relatieId becomes 0, which cannot be told apart from a sent 0. The same holds
        /// for BetalingsTermijnInDagen and FactuurSjabloonId below.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("relatieId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int RelatieId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("betalingsTermijnInDagen", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int BetalingsTermijnInDagen { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("factuurSjabloonId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int FactuurSjabloonId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("isInclusiefBtw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsInclusiefBtw { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("kenmerk", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Kenmerk { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("factuurTekst", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FactuurTekst { get; set; }
        
        /// <summary>
        /// Incasseren and IncassoGegevens are independent properties; nothing in this class ties
        /// the flag to the presence of the nested object.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("incasseren", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Incasseren { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("verwerkenInBoekhouding", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool VerwerkenInBoekhouding { get; set; }
        
        /// <summary>
        /// IList is invariant in C#, so this IList&lt;FactuurRegelDto&gt; cannot be assigned
        /// directly to the IList&lt;FactuurRegelBaseDto&gt; properties of the totals DTOs, even if
        /// one type derives from the other.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("factuurRegels", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<FactuurRegelDto> FactuurRegels { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("incassoGegevens", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public IncassoGegevensDto IncassoGegevens { get; set; }
        
        /// <summary>
        /// A missing id leaves 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("factuurNummer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FactuurNummer { get; set; }
        
        /// <summary>
        /// BedragExclusief and BedragInclusief are nullable doubles, unlike the non-nullable totals
        /// in CreateFactuurResponseDto and CalculateFactuurTotalsResponseDto. Null is dropped from
        /// output, so a missing key means no value rather than zero.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("bedragExclusief", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? BedragExclusief { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("bedragInclusief", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? BedragInclusief { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("relatieNaam", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RelatieNaam { get; set; }
        
        /// <summary>
        /// Verwerkt and FactuurDatum are nullable; null omits them, and their text form on the wire
        /// follows the serializer's date settings.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("verwerkt", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> Verwerkt { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("factuurDatum", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> FactuurDatum { get; set; }
        
        /// <summary>
        /// PrintFactuur and MailFactuur are plain flags. PrintCount and MailCount are separate
        /// counters that this class does not keep in step with the flags.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("printFactuur", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool PrintFactuur { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("mailFactuur", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool MailFactuur { get; set; }
        
        /// <summary>
        /// Non-nullable int counters: an absent mailCount or printCount reads as 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mailCount", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int MailCount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("printCount", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PrintCount { get; set; }
    }
}
