/*
 * Validation errors carry the name of the failing property and an optional extended message.
 * Unlike the other exception types here, it derives straight from Exception, so it has no
 * UserMessage. Its two extra properties go through runtime serialization via GetObjectData and the
 * matching protected constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SOLTALIX.App.Core.Exceptions
{
    [Serializable]
    public class EbValidationException : Exception
    {
        public string PropertyName { get; set; }

        /// <summary>
        /// No constructor sets this, so callers assign it after construction.
        /// </summary>
        public string ExtendedMessage { get; set; }

        public EbValidationException()
        {
        }

        public EbValidationException(string message)
            : base(message)
        {
        }

        public EbValidationException(string message, Exception inner) 
            : base(message, inner)
        {
        }

        public EbValidationException(string message, string propertyName) 
            : base(message)
        {
            PropertyName = propertyName;
        }

        protected EbValidationException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
            // The keys come from nameof, so renaming either property changes its stored key, and
            // the change must match GetObjectData.
            PropertyName = info.GetString(nameof(PropertyName));
            ExtendedMessage = info.GetString(nameof(ExtendedMessage));
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));

            info.AddValue(nameof(PropertyName), PropertyName);
            info.AddValue(nameof(ExtendedMessage), ExtendedMessage);

            base.GetObjectData(info, context);
        }
    }
}
