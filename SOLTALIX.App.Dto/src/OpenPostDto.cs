/*
 * Carries one open-item row as JSON through Newtonsoft.Json, and each JsonProperty attribute maps
 * a property to its camelCase key. Non-nullable fields (dates, ids, counts) use
 * Required.DisallowNull. Such a field may be missing from the JSON, in which case it keeps its CLR
 * default such as 0 or DateTime.MinValue, but an explicit JSON null makes deserialization throw.
 * Amounts, strings and optional dates use Required.Default with NullValueHandling.Ignore, so a
 * null is left out when writing and leaves the property unset when reading.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class OpenPostDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        /// <summary>
        /// A non-nullable DateTime with DisallowNull: a missing key leaves DateTime.MinValue
        /// (0001-01-01), while "mutatieDatum": null throws a JsonSerializationException.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mutatieDatum", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime MutatieDatum { get; set; }
        
        /// <summary>
        /// Nullable, so an absent amount stays distinct from 0; with NullValueHandling.Ignore a
        /// null Bedrag is omitted from the written JSON rather than sent as null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("bedrag", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Bedrag { get; set; }
        
        /// <summary>
        /// Same nullable mapping as Bedrag; this class neither computes this value nor checks it
        /// against Bedrag and Betaald, so any relation between the three comes from whoever fills
        /// the object.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("openstaandBedrag", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? OpenstaandBedrag { get; set; }
        
        /// <summary>
        /// Unlike LaatsteAanmaning, UitstelDatum and DatumFollowUp, this date is non-nullable, so a
        /// row sent without it reads back as DateTime.MinValue instead of null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("vervaldatum", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime Vervaldatum { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("betaald", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Betaald { get; set; }
        
        /// <summary>
        /// A missing key reads as 0 and a JSON null throws, so a value of 0 cannot be told apart
        /// from an absent number.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mutatieNummer", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int MutatieNummer { get; set; }
        
        /// <summary>
        /// Kept as a string, so leading zeros or letters in the number survive a round trip
        /// unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mutatieFactuurNummer", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MutatieFactuurNummer { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("mutatieTermijn", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int MutatieTermijn { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("mutatieOmschrijving", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MutatieOmschrijving { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("relatieCode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RelatieCode { get; set; }
        
        /// <summary>
        /// RelatieCode and RelatieId are separate fields, and nothing here ties the string code to
        /// the int id.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("relatieId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int RelatieId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("bedrijf", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Bedrijf { get; set; }
        
        /// <summary>
        /// Days30, Days60 and Days90 are independent nullable amounts; the class holds no rule for
        /// how amounts are spread over them, and any of them may be absent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("days30", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Days30 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("days60", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Days60 { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("days90", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Days90 { get; set; }
        
        /// <summary>
        /// Null means no date and is dropped from the output, unlike the non-nullable Vervaldatum.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("laatsteAanmaning", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> LaatsteAanmaning { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("uitstelDatum", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> UitstelDatum { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("uitstelReden", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UitstelReden { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("datumFollowUp", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> DatumFollowUp { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("factuurId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int FactuurId { get; set; }
        
        /// <summary>
        /// An int count that reads as 0 when the key is missing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("bijlageCount", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int BijlageCount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("groupingColumn", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GroupingColumn { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ibStatus", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string IbStatus { get; set; }
        
        /// <summary>
        /// Typed as string, unlike the int BijlageCount, so callers must parse it before doing any
        /// arithmetic.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("incassoCount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string IncassoCount { get; set; }
    }
}
