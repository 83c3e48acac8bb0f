namespace SOLTALIX.App.Dto {
	using System = global::System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
	public class AdministratieDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
	{
	    [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int Id { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("bedrijf", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Bedrijf { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("naam", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Naam { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("plaats", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Plaats { get; set; }
	
	}
}
