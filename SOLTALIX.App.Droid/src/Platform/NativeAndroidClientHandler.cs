/*
 * Turns failures from the native Android HTTP stack into the app's own communication exception, so
 * an HttpClient built on this handler surfaces one error type for lost connectivity. Successful
 * responses from the base handler are returned unchanged, whatever their status code.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Exceptions;
using Java.IO;
using Java.Lang;
using Java.Net;
using Xamarin.Android.Net;
using Exception = Java.Lang.Exception;

namespace SOLTALIX.App.Droid.Platform
{
    public class NativeAndroidClientHandler : AndroidClientHandler
    {
        /// <summary>
        /// Every Java exception thrown while sending, including socket and IO failures, is rethrown
        /// as a no-connection communication error.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                return await base.SendAsync(request, cancellationToken);
            }
            catch (SocketException socketEx)
            {
                throw new EbCommunicationException(EbCommunicationException.ExceptionType.NoInternet, socketEx);
            }
            catch (IOException ioEx)
            {
                throw new EbCommunicationException(EbCommunicationException.ExceptionType.NoInternet, ioEx);
            }
            catch (Exception ex)
            {
                // Exception here is the Java base class through the alias above, so .NET
                // exceptions thrown while sending are not caught and reach the caller unchanged.
                throw new EbCommunicationException(EbCommunicationException.ExceptionType.NoInternet, ex);
            }
        }
    }
}
