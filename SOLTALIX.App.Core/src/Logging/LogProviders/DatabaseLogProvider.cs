/*
 * Stores each log call as a Log record through ILogDao, stamped with local time and the level
 * name, and returns them oldest first. Enable and Disable switch a flag kept in IPreferences,
 * which every write reads again, so the switch takes effect on the next call.
 */
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Logging.Models;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLTALIX.App.Core.Logging.LogProviders
{
    public class DatabaseLogProvider : IDatabaseLogProvider
    {
        /// <summary>
        /// Preference key holding the on/off flag for database logging.
        /// </summary>
        private const string ShouldLogKey = "ShouldLogToRealm";

        private readonly ILogDao _logDao;
        private readonly IPreferences _preferences;

        public DatabaseLogProvider(ILogDao logDao, IPreferences preferences)
        {
            _logDao = logDao;
            _preferences = preferences;
        }

        public void Disable()
        {
            ShouldLog = false;
        }

        public void Enable()
        {
            ShouldLog = true;
        }

        /// <summary>
        /// Sorts by TimeStamp ascending, so the oldest entry comes first.
        /// </summary>
        public IList<Log> GetLogs()
        {
            return _logDao.GetItems().OrderBy(x => x.TimeStamp).ToList();
        }

        public void Debug(string message)
        {
            AddLog("Debug", message);
        }

        public void Error(string message, Exception exception = null)
        {
            AddLog("Error", message, exception);
        }

        public void Info(string message)
        {
            AddLog("Info", message);
        }

        public void Warning(string message, Exception exception = null)
        {
            AddLog("Warning", message, exception);
        }

        /// <summary>
        /// Exception details are optional; without one, StackTrace and Exception stay null.
        /// </summary>
        private void AddLog(string type, string message, Exception exception = null)
        {
            if (!ShouldLog)
                return;

            // A storage failure is written to the console instead of being thrown, so a failed log
            // write does not reach the code that logged.
            try
            {
                _logDao.AddOrUpdate(new Log
                {
                    TimeStamp = DateTime.Now,
                    Type = type,
                    LogMessage = message,
                    StackTrace = exception?.StackTrace,
                    Exception = exception?.ToString()
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Reads as true when the preference has never been set, so logging is on until Disable is
        /// called.
        /// </summary>
        private bool ShouldLog
        {
            get => _preferences.Get(ShouldLogKey, true);
            set => _preferences.Set(ShouldLogKey, value);
        }
    }
}
