/*
 * Builds the Android-native HTTP handler for a client config, taking the config's timeout in
 * seconds as the read timeout and allowing only TLS 1.2 and 1.3.
 */
using System;
using System.Net.Http;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Plugins;

namespace SOLTALIX.App.Droid.Platform
{
    public class NativeHandlerProvider : BaseNativeHandlerProvider
    {
        public override HttpMessageHandler GetNativeHandler(HttpHandlerConfig config)
        {
            // A config Timeout of 30 gives a 30 second read timeout.
            var result = new NativeAndroidClientHandler()
            {
                ReadTimeout = TimeSpan.FromSeconds(config.Timeout)
            };

            result.SslProtocols = System.Security.Authentication.SslProtocols.Tls12 | 
                                  System.Security.Authentication.SslProtocols.Tls13;
            
            return result;
        }
    }
}
