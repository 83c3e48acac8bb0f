/*
 * Sends app log messages to Android logcat under one fixed tag, except Debug, which writes to
 * standard output with that tag as a prefix. Error and Warning use the overload that carries a
 * stack trace only when an exception is passed.
 */
using System;
using Android.Util;
using SOLTALIX.App.Core.Logging.Interfaces;

namespace SOLTALIX.App.Droid.LogProviders
{
    public class LogCatLogProvider : ILogProvider
    {
        private const string LogTag = "zaldelix";
        
        public void Debug(string message)
        {
            // Writes through Console rather than Log, so a message "x" comes out as the tag in
            // brackets, a space, then "x".
            Console.WriteLine("[" + LogTag + "] " + message);
        }

        public void Error(string message, Exception exception = null)
        {
            if (exception == null)
            {
                Log.Error(LogTag, message);
            }
            else
            {
                // The .NET exception is wrapped as a Java Throwable so that logcat prints its
                // stack trace after the message.
                Log.Error(LogTag, Java.Lang.Throwable.FromException(exception), message);
            }
        }

        public void Info(string message)
        {
            Log.Info(LogTag, message);
        }

        public void Warning(string message, Exception exception = null)
        {
            if (exception == null)
            {
                Log.Warn(LogTag, message);
            }
            else
            {
                Log.Warn(LogTag, Java.Lang.Throwable.FromException(exception), message);
            }
        }
    }
}
