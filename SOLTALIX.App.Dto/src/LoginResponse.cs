namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing the result of a login request.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class LoginResponse : BaseDto
    {
        /// <summary>
        /// Whether or not the login was a success, if NOT then the response should be considered invalid.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("loginOk", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool LoginOk { get; set; }

        /// <summary>
        /// (Optional) The token that should be send in the header for each request.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("token", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Token { get; set; }

        /// <summary>
        /// Indicates that a Two factor code needs to be supplied before the login can be completed.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("twoFactorCodeRequired", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool TwoFactorCodeRequired { get; set; }
    }
}
