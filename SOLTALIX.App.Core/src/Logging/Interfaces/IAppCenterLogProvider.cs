/*
 * App Center log provider whose errors can also carry a JSON trace, and which supplies session
 * attachments for crash reports.
 */
using Microsoft.AppCenter.Crashes;
using System;

namespace SOLTALIX.App.Core.Logging.Interfaces
{
    public interface IAppCenterLogProvider : ILogProvider
    {
        void Error(string message, string logTraceJson, Exception exception = null);

        ErrorAttachmentLog[] GetSessionInfo();
    }
}
