using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using SOLTALIX.App.Core.State;

namespace SOLTALIX.App.Core.Clients.BaseTypes
{
    /// <summary>
    /// Adds "Authorization: Bearer &lt;stored access token&gt;" to every request that has no
    /// Authorization header yet, so code that only knows a URL (image loading) is let in too.
    /// </summary>
    public class AuthenticatedHttpClientHandler : DelegatingHandler
    {
        public const string Scheme = "Bearer";

        public AuthenticatedHttpClientHandler(HttpMessageHandler innerHandler) : base(innerHandler)
        {
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Headers.Authorization == null)
            {
                var token = await Mvx.IoCProvider.Resolve<ISecureStorage>().GetAccessToken();
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue(Scheme, token);
                }
            }

            return await base.SendAsync(request, cancellationToken);
        }
    }
}
