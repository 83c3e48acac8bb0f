/*
 * Sends errors and warnings to App Center Crashes with the message and a type tag, attaching a
 * session text file that names the logged-in user and their current administratie. One Error
 * overload also attaches a JSON log trace. The user is looked up through IUserService on each
 * call, so the attachment reflects who is logged in at that moment.
 */
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLTALIX.App.Core.Logging.LogProviders
{
    public class AppCenterLogProvider : IAppCenterLogProvider
    {
        private readonly IUserService _userService;

        public AppCenterLogProvider(IUserService userService)
        {
            _userService = userService;
        }

        public void Debug(string message)
        {
        }

        public void Error(string message, Exception exception = null)
        {
            Crashes.TrackError(exception, new Dictionary<string, string>
            {
                {"Message", message },
                {"Type", "Error"},
            }, GetSessionInfo());
        }

        /// <summary>
        /// The session attachment comes first and the trace JSON second, both sent with the same
        /// properties as the plain Error overload.
        /// </summary>
        public void Error(string message, string logTraceJson, Exception exception = null)
        {
            var attachmentsList = GetSessionInfo().ToList();
            attachmentsList.Add(ErrorAttachmentLog.AttachmentWithText(logTraceJson, "logTraceJson.json"));

            Crashes.TrackError(exception, new Dictionary<string, string>
            {
                {"Message", message },
                {"Type", "Error"},
            }, attachmentsList.ToArray());
        }
         
        public void Info(string message)
        {
        }

        public void Warning(string message, Exception exception = null)
        {
            Crashes.TrackError(exception, new Dictionary<string, string>
            {
                {"Message", message },
                {"Type", "Warning"},
            }, GetSessionInfo());
        }

        /// <summary>
        /// Returns a one-element array; with no logged-in user the text only says so, and a null
        /// CurrentAdministratie leaves the AdministratieId value empty.
        /// </summary>
        public ErrorAttachmentLog[] GetSessionInfo()
        {
            ErrorAttachmentLog log;

            if (_userService.LoggedInUser == null)
                log = ErrorAttachmentLog.AttachmentWithText($"User not logged in.", "sessioninfo.txt");
            else
                log = ErrorAttachmentLog.AttachmentWithText($"UserId: {_userService.LoggedInUser.Id}\nAdministratieId: {_userService.LoggedInUser.CurrentAdministratie?.Id}", "sessioninfo.txt");

            return new[] { log };
        }
    }
}
