using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System.CodeDom.Compiler;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class VerifyTwoFactorRequest : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("username", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get; set; }

        [JsonProperty("code", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }

        [JsonProperty("useragent", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Useragent { get; set; }

        [JsonProperty("ipaddress", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Ipaddress { get; set; }
    }
}
