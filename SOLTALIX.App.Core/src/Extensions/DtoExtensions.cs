using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Dto.BaseTypes;
using MvvmCross;

namespace SOLTALIX.App.Core.Extensions
{
    public static class DtoExtensions
    {
        /// <summary>
        /// Throws the error of a failed response as an EbServiceException. The server's message is
        /// the user message, or the generic error text when the server sent none.
        /// </summary>
        public static void ThrowAsServiceException(this BaseDto dto)
        {
            var userMessage = dto.Error?.Message ?? Mvx.IoCProvider.Resolve<ISharedTextProvider>().GetErrorText("GenericError");
            throw new EbServiceException(userMessage, $"Unsuccessful response: {dto.Error}");
        }
    }
}
