namespace SOLTALIX.App.Dto {
	using System = global::System;
	

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
	public class AccountantAdministratieDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
	{
	    [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int Id { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("datum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public System.DateTime Datum { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("klantcode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Klantcode { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("bedrijf", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Bedrijf { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("naam", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Naam { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("telefoon", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Telefoon { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("lastob", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Lastob { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("lasticl", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Lasticl { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("cntImportRegels", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int CntImportRegels { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("cntInbox", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int CntInbox { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("klant", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Klant { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("hasOpmerking", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool HasOpmerking { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("accOpmerking", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string AccOpmerking { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("plaats", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Plaats { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("toegang", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Toegang { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("diensten", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Diensten { get; set; }
	
	}
}
