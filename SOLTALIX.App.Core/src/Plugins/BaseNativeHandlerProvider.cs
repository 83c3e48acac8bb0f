/*
 * Base for platform handler providers: subclasses supply the native HTTP handler, and the
 * image-loading handler is built on top of it.
 */
using System.Net.Http;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Extensions;

namespace SOLTALIX.App.Core.Plugins
{
    public abstract class BaseNativeHandlerProvider : INativeHandlerProvider
    {
        public abstract HttpMessageHandler GetNativeHandler(HttpHandlerConfig config);

        /// <inheritdoc cref="INativeHandlerProvider.GetFfImageHttpHandler"/>
        public HttpMessageHandler GetFfImageHttpHandler()
        {
            // A set hostname on a non-production environment gets a plain HttpClientHandler;
            // otherwise the default native handler is used, and either is wrapped in
            // AuthenticatedHttpClientHandler.
            return !string.IsNullOrWhiteSpace(Constants.Endpoints.CurrentEnvironment.Hostname) &&
                   Constants.Endpoints.CurrentEnvironment.Environment != Constants.Models.EnvironmentType.Production
                ? new AuthenticatedHttpClientHandler(new HttpClientHandler())
                : new AuthenticatedHttpClientHandler(GetNativeHandler(HttpHandlerConfig.Default));
        }
    }
}
