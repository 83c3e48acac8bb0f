namespace SOLTALIX.App.Dto {
	using System = global::System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
	public class BtwCodeDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
	{
	    [Newtonsoft.Json.JsonPropertyAttribute("code", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Code { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("omschrijving", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Omschrijving { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("rekenpercentage", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public double? Rekenpercentage { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("percentage", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public double? Percentage { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("percentageDisplayName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string PercentageDisplayName { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("einddatum", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public System.DateTime? Einddatum { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("volgorde", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int? Volgorde { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("soort", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Soort { get; set; }
	
	}
}
