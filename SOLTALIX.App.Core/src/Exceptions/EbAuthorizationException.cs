/*
 * Marks authorization failures as their own exception type, so callers can catch them separately
 * while keeping the user-facing and technical messages shared by the EbExceptionBase family.
 */
using System;
using System.Runtime.Serialization;

namespace SOLTALIX.App.Core.Exceptions
{
    [Serializable]
    public class EbAuthorizationException : EbExceptionBase
    {

        /// <summary>
        /// Leaves UserMessage null, since no user message reaches the base class.
        /// </summary>
        public EbAuthorizationException()
        {
        }

        public EbAuthorizationException(string userMessage, string message) 
            : base(userMessage, message)
        {
        }

        public EbAuthorizationException(string userMessage, string message, Exception inner) 
            : base(userMessage, message, inner)
        {
        }

        protected EbAuthorizationException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
