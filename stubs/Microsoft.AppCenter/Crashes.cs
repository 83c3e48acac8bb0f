// Stands in for Microsoft.AppCenter.Crashes: tracked errors are recorded, not sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        private static readonly List<TrackedError> _trackedErrors = new List<TrackedError>();

        /// <summary>
        /// Asked for the attachments of a crash report; the stand-in makes no crash reports.
        /// </summary>
        public static Func<ErrorReport, IEnumerable<ErrorAttachmentLog>> GetErrorAttachments { get; set; }

        public static IReadOnlyList<TrackedError> TrackedErrors
        {
            get
            {
                lock (_trackedErrors)
                {
                    return _trackedErrors.ToList();
                }
            }
        }

        /// <summary>
        /// Every call is recorded here, even if Crashes was never passed to AppCenter.Start. App
        /// Center ignores tracked errors while the Crashes service is not started.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            lock (_trackedErrors)
            {
                _trackedErrors.Add(new TrackedError(exception, properties, attachments));
            }
        }
    }

    public class TrackedError
    {
        public TrackedError(Exception exception, IDictionary<string, string> properties, ErrorAttachmentLog[] attachments)
        {
            Exception = exception;
            Properties = properties;
            Attachments = attachments ?? new ErrorAttachmentLog[0];
        }

        public Exception Exception { get; }

        public IDictionary<string, string> Properties { get; }

        public IReadOnlyList<ErrorAttachmentLog> Attachments { get; }
    }

    public class ErrorAttachmentLog
    {
        private ErrorAttachmentLog(string fileName, string contentType, byte[] data)
        {
            FileName = fileName;
            ContentType = contentType;
            Data = data;
        }

        public string FileName { get; }

        public string ContentType { get; }

        public byte[] Data { get; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
            => new ErrorAttachmentLog(fileName, "text/plain", Encoding.UTF8.GetBytes(text ?? string.Empty));
    }

    /// <summary>
    /// A crash report from an earlier session.
    /// </summary>
    public class ErrorReport
    {
    }
}
