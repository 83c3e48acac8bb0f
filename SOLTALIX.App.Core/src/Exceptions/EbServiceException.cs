/*
 * Gives service-level failures their own catchable type. Every constructor forwards unchanged to
 * EbExceptionBase, so it adds no fields or behaviour.
 */
using System;
using System.Runtime.Serialization;

namespace SOLTALIX.App.Core.Exceptions
{
    [Serializable]
    public class EbServiceException : EbExceptionBase
    {
        /// <summary>
        /// Leaves both messages at their defaults, with UserMessage null.
        /// </summary>
        public EbServiceException()
        {
        }

        public EbServiceException(string userMessage, string message)
            : base(userMessage, message)
        {
        }

        public EbServiceException(string userMessage, string message, Exception inner)
            : base(userMessage, message, inner)
        {
        }

        protected EbServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
