/*
 * Abstract base for the app's exception types that adds an optional user-facing message, kept
 * apart from the technical Exception.Message. Derived classes pick a protected constructor, and
 * only the ones taking userMessage set it.
 */
using System;
using System.Runtime.Serialization;

namespace SOLTALIX.App.Core.Exceptions
{
    [Serializable]
    public abstract class EbExceptionBase : Exception
    {
        protected readonly string _userMessage;

        /// <summary>
        /// It is virtual so a subclass can supply its own text, and by default it is null when no
        /// userMessage was passed.
        /// </summary>
        public virtual string UserMessage => _userMessage;

        protected EbExceptionBase()
        {
        }

        protected EbExceptionBase(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected EbExceptionBase(string userMessage, string message)
            : base(message)
        {
            _userMessage = userMessage;
        }

        protected EbExceptionBase(string userMessage, string message, Exception inner)
            : base(message, inner)
        {
            _userMessage = userMessage;
        }

        protected EbExceptionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
