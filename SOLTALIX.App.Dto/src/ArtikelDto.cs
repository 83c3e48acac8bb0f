namespace SOLTALIX.App.Dto {
	using System = global::System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
	public class ArtikelDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
	{
	    [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int Id { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("code", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Code { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("omschrijving", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Omschrijving { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("eenheidId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int? EenheidId { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("btwCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string BtwCode { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("grootboekrekeningId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int? GrootboekrekeningId { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("kostenplaatsId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int? KostenplaatsId { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("prijsInclusief", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public double? PrijsInclusief { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("prijsExclusief", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public double? PrijsExclusief { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("inclPrijsIsLeading", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool InclPrijsIsLeading { get; set; }
	
	}
}
