using SOLTALIX.App.Core.Models.Enums;
namespace SOLTALIX.App.Dto {
	using System = global::System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
	public class AdministratieInfoDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
	{
	    [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int Id { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("hasAccountant", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool HasAccountant { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("naam", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public string Naam { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("soort", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public AdministratieSoort Soort { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("hasRekeningGroepen", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool HasRekeningGroepen { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("gebrokenBoekjaar", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public GebrokenBoekjaarDto GebrokenBoekjaar { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("isBtwPlichtig", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool IsBtwPlichtig { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("hasBoekhoudModule", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool HasBoekhoudModule { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("hasRekeningschema", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public bool HasRekeningschema { get; set; }
	
	    [Newtonsoft.Json.JsonPropertyAttribute("menHInboxId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
	    public int MenHInboxId { get; set; }
	
	}
}
