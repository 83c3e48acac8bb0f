/*
 * Communication failures carry an ExceptionType category next to the shared user and technical
 * messages, so handlers can branch on the cause instead of parsing text. Each constructor either
 * takes the category directly or derives it from an HTTP status code through TypeFromStatusCode.
 * Type is set in the constructor and is read-only after that.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace SOLTALIX.App.Core.Exceptions
{
    [Serializable]
    public class EbCommunicationException : EbExceptionBase
    {
        public enum ExceptionType
        {
            NoInternet,
            Failure,
            Timeout,
            NotFound,
            Permission,
            Suspended,
            Connection
        }
        public ExceptionType Type { get; }

        public EbCommunicationException(HttpStatusCode statusCode)
        {
            Type = TypeFromStatusCode(statusCode);
        }

        public EbCommunicationException(ExceptionType type)
        {
            Type = type;
        }

        /// <summary>
        /// Uses a fixed technical message and leaves UserMessage null.
        /// </summary>
        public EbCommunicationException(ExceptionType type, Exception inner)
            : base("Communication failed with inner exception", inner)
        {
            Type = type;
        }

        public EbCommunicationException(ExceptionType type, string userMessage, string message)
            : base(userMessage, message)
        {
            Type = type;
        }

        public EbCommunicationException(ExceptionType type, string userMessage, string message, Exception inner)
            : base(userMessage, message, inner)
        {
            Type = type;
        }

        public EbCommunicationException(HttpStatusCode statusCode, string userMessage, string message, Exception inner)
            : base(userMessage, message, inner)
        {
            Type = TypeFromStatusCode(statusCode);
        }

        protected EbCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Only Forbidden maps to Permission and NotFound to NotFound. Every other code becomes
        /// Failure, for example RequestTimeout (408). So Timeout, NoInternet, Suspended and
        /// Connection can only be set through the constructors that take an ExceptionType.
        /// </summary>
        private ExceptionType TypeFromStatusCode(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.Forbidden:
                    return ExceptionType.Permission;
                case HttpStatusCode.NotFound:
                    return ExceptionType.NotFound;
                default:
                    return ExceptionType.Failure;
            }
        }
    }
}
