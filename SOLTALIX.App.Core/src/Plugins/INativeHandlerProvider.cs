/*
 * Supplies platform HTTP message handlers: one built from an HttpHandlerConfig, and a separate one
 * from GetFfImageHttpHandler.
 */
using System.Net.Http;
using SOLTALIX.App.Core.Clients.BaseTypes;

namespace SOLTALIX.App.Core.Plugins
{
    public interface INativeHandlerProvider
    {
        HttpMessageHandler GetNativeHandler(HttpHandlerConfig config);

        HttpMessageHandler GetFfImageHttpHandler();
    }
}
