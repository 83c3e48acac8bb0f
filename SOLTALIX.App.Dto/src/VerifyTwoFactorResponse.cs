using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System.CodeDom.Compiler;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class VerifyTwoFactorResponse : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("verified", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public bool Verified { get; set; }

        [JsonProperty("token", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Token { get; set; }
    }
}
