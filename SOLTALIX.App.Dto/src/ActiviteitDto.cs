namespace SOLTALIX.App.Dto {
	using System = global::System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
	public class ActiviteitDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
	{
	    [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int Id { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("naam", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Naam { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("omschrijving", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Omschrijving { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("factuurOmschrijving", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string FactuurOmschrijving { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("uurtarief", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public double? Uurtarief { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("kilometertarief", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public double? Kilometertarief { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("facturabel", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool Facturabel { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("btwCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string BtwCode { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("grootboekRekeningId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int? GrootboekRekeningId { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("kostenplaatsId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int? KostenplaatsId { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("actief", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool Actief { get; set; }
	
	}
}
