/*
 * Carries the outcome of a service call: an error type, an optional message, title and exception,
 * a Success flag, and in the generic subclass a payload. Success is derived whenever Error or
 * Exception is assigned and can also be set directly, so the last assignment wins. The static
 * helpers build success results and copy the status between results of different payload types
 * without carrying the payload.
 */
using System;
using SOLTALIX.App.Core.Extensions;

namespace SOLTALIX.App.Core.Services.BaseTypes
{
    public class ServiceResult
    {
        private ServiceErrorType _error;

        private Exception _exception;

        public ServiceResult()
        {
        }

        public ServiceResult(string errorMessage, string errorTitle = null)
        {
            // Assigning Error runs its setter, which also sets Success from whether the type is
            // None.
            Error = ServiceErrorType.Generic;
            ErrorMessage = errorMessage;
            ErrorTitle = errorTitle;
        }

        public ServiceResult(ServiceErrorType error, string errorMessage, string errorTitle = null)
        {
            Error = error;
            ErrorMessage = errorMessage;
            ErrorTitle = errorTitle;
        }

        public bool Success { get; set; }
        public bool ErrorHandled { get; set; }
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Success follows whichever of Exception, Error or Success was assigned last. Assigning a
        /// null Exception marks the result successful even if Error holds an error.
        /// </summary>
        public Exception Exception
        {
            get => _exception;
            set
            {
                _exception = value;
                Success = _exception == null;
            }
        }

        public ServiceErrorType Error
        {
            get => _error;
            set
            {
                _error = value;
                Success = _error == ServiceErrorType.None;
            }
        }

        public override string ToString()
        {
            return Success ? "Service result success" : $"Service result with error type: {Error}, message: {ErrorMessage}";
        }

        public static ServiceResult SuccessResult()
        {
            // Success is set explicitly; Error keeps its default value.
            return new ServiceResult {Success = true};
        }

        /// <summary>
        /// result may be omitted, giving a successful result whose Result is null.
        /// </summary>
        public static ServiceResult<TResult> SuccessResult<TResult>(TResult result = default(TResult))
            where TResult : class
        {
            return new ServiceResult<TResult>
            {
                Success = true,
                Result = result
            };
        }

        /// <summary>
        /// Only the status is copied; Result of the new object stays at its default. Success must
        /// stay the last assignment: the Exception setter runs after the Error setter and, with a
        /// null exception, would set Success to true even for a failed original, so the last line
        /// restores the original flag.
        /// </summary>
        public static ServiceResult<TResult> Copy<TResult, TResultOriginal>(ServiceResult<TResultOriginal> serviceResult)
            where TResult : class
            where TResultOriginal : class
        {
            return new ServiceResult<TResult>
            {
                Error = serviceResult.Error,
                ErrorHandled = serviceResult.ErrorHandled,
                ErrorMessage = serviceResult.ErrorMessage,
                ErrorTitle = serviceResult.ErrorTitle,
                Exception = serviceResult.Exception,
                Success = serviceResult.Success
            };
        }

        /// <summary>
        /// Same field order as above, so Success again comes last.
        /// </summary>
        public static ServiceResult Copy(ServiceResult serviceResult)
        {
            return new ServiceResult
            {
                Error = serviceResult.Error,
                ErrorHandled = serviceResult.ErrorHandled,
                ErrorMessage = serviceResult.ErrorMessage,
                ErrorTitle = serviceResult.ErrorTitle,
                Exception = serviceResult.Exception,
                Success = serviceResult.Success
            };
        }

        public static ServiceResult Copy<TOriginalResult>(ServiceResult<TOriginalResult> serviceResult)
            where TOriginalResult : class
        {
            return new ServiceResult
            {
                Error = serviceResult.Error,
                ErrorHandled = serviceResult.ErrorHandled,
                ErrorMessage = serviceResult.ErrorMessage,
                ErrorTitle = serviceResult.ErrorTitle,
                Exception = serviceResult.Exception,
                Success = serviceResult.Success
            };
        }

        /// <summary>
        /// Turns a non-generic result into a typed one with Result left at its default.
        /// </summary>
        public static ServiceResult<TResult> Copy<TResult>(ServiceResult serviceResult) where TResult : class
        {
            return new ServiceResult<TResult>
            {
                Error = serviceResult.Error,
                ErrorHandled = serviceResult.ErrorHandled,
                ErrorMessage = serviceResult.ErrorMessage,
                ErrorTitle = serviceResult.ErrorTitle,
                Exception = serviceResult.Exception,
                Success = serviceResult.Success
            };
        }
    }

    public class ServiceResult<TResult> : ServiceResult
    {
        public TResult Result { get; set; }
    }
}
