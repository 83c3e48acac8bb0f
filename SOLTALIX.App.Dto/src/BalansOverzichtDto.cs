namespace SOLTALIX.App.Dto {
	using System = global::System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
	public class BalansOverzichtDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
	{
	    [Newtonsoft.Json.JsonPropertyAttribute("endDate", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public System.DateTime EndDate { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("totalActiva", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public double TotalActiva { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("totalPassiva", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public double TotalPassiva { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("saldoRegel", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public BalansRegelDto SaldoRegel { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("balansGroups", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public System.Collections.Generic.IList<BalansGroupDto> BalansGroups { get; set; }
	
	}
}
