/*
 * Base for services that turns communication failures into ServiceResult values with localized
 * messages. During construction each instance builds its own table from
 * EbCommunicationException.ExceptionType to a default result. SetupFormattedErrors can rewrite
 * those messages to mention a subject, and DefaultErrorResult and HandleCommunicationException
 * read from the table. Texts come from the GenericErrors resource through a language binder
 * created anew on each access. The analytics service is resolved once, on first use.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.UserAnalytics;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using MvvmCross.Localization;

namespace SOLTALIX.App.Core.Services.BaseTypes
{
    public abstract class ServiceBase
    {
        private IAnalyticsService _analyticsService;
        protected IMvxLanguageBinder ErrorTextSource => new MvxLanguageBinder("SOLTALIX.App", "GenericErrors");
        protected IAnalyticsService AnalyticsService => _analyticsService ?? (_analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>());
        /// <summary>
        /// Virtual with a private setter: only SetupDefaultErrors assigns it here, and that runs
        /// from the constructor, so the table exists before any subclass constructor body.
        /// </summary>
        protected virtual IDictionary<EbCommunicationException.ExceptionType, ServiceResult> DefaultErrorDictionary { get; private set; }

        protected ServiceBase()
        {
            SetupDefaultErrors();
        }

        protected void SetupDefaultErrors()
        {
            // Each call replaces the whole table with fresh ServiceResult objects, which also
            // undoes messages written by SetupFormattedErrors. Failure and Connection share
            // Generic and the GenericError text.
            DefaultErrorDictionary =
                new Dictionary<EbCommunicationException.ExceptionType, ServiceResult>
                {
                    {
                        EbCommunicationException.ExceptionType.Failure, new ServiceResult
                        {
                            Error = ServiceErrorType.Generic,
                            ErrorMessage = ErrorTextSource.GetText("GenericError")
                        }
                    },
                    {
                        EbCommunicationException.ExceptionType.Connection, new ServiceResult
                        {
                            Error = ServiceErrorType.Generic,
                            ErrorMessage = ErrorTextSource.GetText("GenericError")
                        }
                    },
                    {
                        EbCommunicationException.ExceptionType.NotFound, new ServiceResult
                        {
                            Error = ServiceErrorType.NotFound,
                            ErrorMessage = ErrorTextSource.GetText("NotFoundError")
                        }
                    },
                    {
                        EbCommunicationException.ExceptionType.Permission, new ServiceResult
                        { Error = ServiceErrorType.MissingPermission, ErrorMessage = ErrorTextSource.GetText("PermissionError") }
                    },
                    {
                        EbCommunicationException.ExceptionType.Timeout, new ServiceResult { Error = ServiceErrorType.Timeout, ErrorMessage = ErrorTextSource.GetText("TimeoutError")
                        }
                    }
                };
        }

        protected void SetupFormattedErrors(string parameter, bool plural = false)
        {
            // A blank parameter restores the unformatted defaults instead of formatting with an
            // empty subject.
            if (string.IsNullOrWhiteSpace(parameter))
            {
                SetupDefaultErrors();
                return;
            }

            // The messages of the existing entries are changed in place, so the table must hold
            // all five types; the one from SetupDefaultErrors does. Only NotFound capitalises the
            // first character of the parameter and has a plural text. The error types stay as they
            // were.
            DefaultErrorDictionary[EbCommunicationException.ExceptionType.Failure].ErrorMessage =
                    ErrorTextSource.GetText("FormatGenericError", parameter);
            DefaultErrorDictionary[EbCommunicationException.ExceptionType.Connection].ErrorMessage =
                ErrorTextSource.GetText("FormatGenericError", parameter);
            DefaultErrorDictionary[EbCommunicationException.ExceptionType.NotFound].ErrorMessage = plural
                ? ErrorTextSource.GetText("FormatPluralNotFoundError",
                    parameter.FirstCharToUpper())
                : ErrorTextSource.GetText("FormatNotFoundError", parameter.FirstCharToUpper());
            DefaultErrorDictionary[EbCommunicationException.ExceptionType.Permission].ErrorMessage =
                ErrorTextSource.GetText("FormatPermissionError", parameter);
            DefaultErrorDictionary[EbCommunicationException.ExceptionType.Timeout].ErrorMessage =
                ErrorTextSource.GetText("FormatTimeoutError", parameter);
        }

        protected virtual ServiceResult DefaultErrorResult()
        {
            return new ServiceResult()
            {
                Error = ServiceErrorType.Generic,
                ErrorMessage = ErrorTextSource.GetText("GenericError")
            };
        }

        protected virtual TServiceResult DefaultErrorResult<TServiceResult>(BaseDto dto)
            where TServiceResult : ServiceResult, new()
        {
            // The message falls back to the Failure entry, so after SetupFormattedErrors it
            // carries the formatted generic text.
            return new TServiceResult
            {
                Error = dto.Error.GetServiceErrorType(),
                ErrorMessage = dto.Error?.Message ?? DefaultErrorDictionary[EbCommunicationException.ExceptionType.Failure].ErrorMessage
            };
        }

        protected virtual TServiceResult HandleCommunicationException<TServiceResult>(EbCommunicationException exception, string logMessage = null)
            where TServiceResult : ServiceResult, new()
        {
            // Logs the exception type by name ({0:G}) with logMessage, or with the exception's own
            // message when no logMessage is given.
            Mvx.IoCProvider.Resolve<ILogService>().Error(this, string.Format("{0:G} - {1}", exception.Type, logMessage ?? exception.Message), exception);
            // For connection failures the no-internet alert is shown here, so the result is marked
            // ErrorHandled, carries NoInternet and has no message.
            if (exception.Type == EbCommunicationException.ExceptionType.Connection)
            {
                Mvx.IoCProvider.Resolve<IConnectivityService>().ShowNoInternetAlert();

                return new TServiceResult
                {
                    ErrorHandled = true,
                    Error = ServiceErrorType.NoInternet
                };
            }

            // Table entries are copied into a new result, so callers cannot change the shared
            // table. Example: Timeout with a blank UserMessage gives Timeout with the TimeoutError
            // text, while Timeout with a UserMessage gives Generic with that message.
            if (string.IsNullOrWhiteSpace(exception.UserMessage) &&
                DefaultErrorDictionary.ContainsKey(exception.Type))
            {
                var defaultServiceResult = DefaultErrorDictionary[exception.Type];
                return new TServiceResult { Error = defaultServiceResult.Error, ErrorMessage = defaultServiceResult.ErrorMessage };
            }

            return new TServiceResult
            {
                Error = ServiceErrorType.Generic,
                ErrorMessage = string.IsNullOrWhiteSpace(exception.UserMessage) ? ErrorTextSource.GetText("GenericError") : exception.UserMessage
            };
        }
    }
}
