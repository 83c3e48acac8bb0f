namespace SOLTALIX.App.Core.Clients.BaseTypes
{
    /// <summary>
    /// Settings for the platform's HTTP handler (INativeHandlerProvider.GetNativeHandler).
    /// </summary>
    public class HttpHandlerConfig
    {
        /// <summary>
        /// Seconds to wait for an answer.
        /// </summary>
        public int Timeout { get; set; }

        public static HttpHandlerConfig Default => new HttpHandlerConfig { Timeout = 30 };
    }
}
