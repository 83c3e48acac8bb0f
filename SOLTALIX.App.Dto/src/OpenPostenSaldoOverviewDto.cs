namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    /// <summary>DTO that holds the total amount for Openstaande boekingen via De openposten.</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class OpenPostenSaldoOverviewDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        /// <summary>Totaal openstaand bedrag voor openposten met relatie type debiteur (Klant).</summary>
        [Newtonsoft.Json.JsonPropertyAttribute("openPostenTeOntvangen", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? OpenPostenTeOntvangen { get; set; }
        
        /// <summary>Totaal openstaand bedrag voor openposten met relatie type crediteur (Leverancier).</summary>
        [Newtonsoft.Json.JsonPropertyAttribute("openPostenTeBetalen", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? OpenPostenTeBetalen { get; set; }
    }
}
