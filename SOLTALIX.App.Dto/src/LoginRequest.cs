namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing a request to login.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class LoginRequest : BaseDto
    {
        /// <summary>
        /// (Optional) The username that the user is trying to login with.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("username", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Username { get; set; }

        /// <summary>
        /// (Optional) The password that the user is trying to login with.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("password", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Password { get; set; }

        /// <summary>
        /// (Optional) A 2FA code send by email.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("twoFactorCode", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TwoFactorCode { get; set; }

        /// <summary>
        /// (Optional) The user-agent that the user is trying to login with.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("useragent", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Useragent { get; set; }

        /// <summary>
        /// (Optional) The ip address that the user is trying to login with.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ipaddress", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Ipaddress { get; set; }
    }
}
