namespace SOLTALIX.App.Dto {
	using System = global::System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
	public class AdresDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
	{
	    [Newtonsoft.Json.JsonPropertyAttribute("straat", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Straat { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("huisnummer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Huisnummer { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("postcode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Postcode { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("plaats", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Plaats { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("land", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Land { get; set; }
	
	}
}
