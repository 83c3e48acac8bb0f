/*
 * Describes a mutatie as JSON. It holds CreateMutatieRegelDto lines, optional links by id to a
 * bestand, relatie and grootboekRekening, a Btw mode and termijn, plus Id, MutatieNummer, codes,
 * descriptions, date, bedrag and a MutatieSoort. The using brings the MutatieSoort enum from
 * SOLTALIX.App.Core.Models.Enums into scope, so this DTO depends on that namespace. Optional ids
 * are Nullable<int>, so null can mean no link and 0 stays distinct from absent, unlike the plain
 * int ids in the factuur and offerte DTOs.
 */
using SOLTALIX.App.Core.Models.Enums;
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateMutatieDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// A null or absent list is allowed, so consumers must handle both null and empty.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mutatieRegels", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<CreateMutatieRegelDto> MutatieRegels { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("bestandKoppelId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> BestandKoppelId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("relatieId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> RelatieId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("grootboekRekeningId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> GrootboekRekeningId { get; set; }
        
        /// <summary>
        /// A missing isInclusiefBtw reads as false; a JSON null is rejected.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("isInclusiefBtw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsInclusiefBtw { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("termijnInDagen", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> TermijnInDagen { get; set; }
        
        /// <summary>
        /// Id is long here, while the other DTOs use int ids. Narrowing it to int would fail above
        /// int.MaxValue.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }
        
        /// <summary>
        /// MutatieNummer is a plain int, so an absent value becomes 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mutatieNummer", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int MutatieNummer { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("factuurNummer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FactuurNummer { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("grootboekRekeningCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GrootboekRekeningCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("grootboekRekeningOmschrijving", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GrootboekRekeningOmschrijving { get; set; }
        
        /// <summary>
        /// Nullable, so a mutatie without a Datum serializes with no datum key at all.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("datum", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> Datum { get; set; }
        
        /// <summary>
        /// Bedrag is a non-nullable double held beside the per-line Bedrag values. Nothing in this
        /// class sums the lines into it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("bedrag", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Bedrag { get; set; }
        
        /// <summary>
        /// Plain string with no link to Soort in this class; setting Soort does not update it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("shortMutatieSoortDisplayValue", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ShortMutatieSoortDisplayValue { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("boekstuk", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Boekstuk { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("omschrijving", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }
        
        /// <summary>
        /// No converter is attached here, so the enum's JSON form comes from the serializer
        /// settings, and Newtonsoft's default is the numeric value. An absent soort leaves the
        /// enum's zero value.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("soort", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public MutatieSoort Soort { get; set; }
    }
}
