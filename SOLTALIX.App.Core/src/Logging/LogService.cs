/*
 * Fans each log call out to every registered provider, after prefixing the message with its level,
 * the caller's type and the calling member's name. Callers pass either an object, whose runtime
 * type is used, or a Type directly. RegisterLogProviders must run before logging has any effect,
 * since the provider list starts empty.
 */
namespace SOLTALIX.App.Core.Logging
{
    using SOLTALIX.App.Core.Logging.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class LogService : ILogService
    {
        private const string DebugLevel = "DEBUG";
        private const string InfoLevel = "INFO";
        private const string WarningLevel = "Warning";
        private const string ErrorLevel = "ERROR";
        /// <summary>
        /// Providers are called in the order they were registered; the list is shared by every log
        /// call on this instance.
        /// </summary>
        protected readonly List<ILogProvider> _logProviders;

        public LogService()
        {
            _logProviders = new List<ILogProvider>();
        }

        /// <summary>
        /// The compiler fills memberName with the calling member's name when the argument is left
        /// out.
        /// </summary>
        public void Debug(object caller, string message, [CallerMemberName] string memberName = null)
        {
            LogDebug(message, caller?.GetType(), memberName);
        }

        public void Debug(Type callerType, string message, [CallerMemberName] string memberName = null)
        {
            LogDebug(message, callerType, memberName);
        }

        public void Info(object caller, string message, [CallerMemberName] string memberName = null)
        {
            LogInfo(message, caller?.GetType(), memberName);
        }

        public void Info(Type callerType, string message, [CallerMemberName] string memberName = null)
        {
            LogInfo(message, callerType, memberName);
        }

        public void Warning(Type callerType, string message, Exception exception = null, [CallerMemberName] string memberName = null)
        {
            LogWarning(message, callerType, exception, memberName);
        }

        /// <summary>
        /// The caller is dereferenced here without a null check, so a null caller throws
        /// NullReferenceException.
        /// </summary>
        public void Warning(object caller, string message, Exception exception = null, [CallerMemberName] string memberName = null)
        {
            LogWarning(message, caller.GetType(), exception, memberName);
        }

        public void Error(Type callerType, string message, Exception exception = null, [CallerMemberName] string memberName = null)
        {
            LogError(message, callerType, exception, memberName);
        }

        public void Error(object caller, string message, Exception exception = null, [CallerMemberName] string memberName = null)
        {
            LogError(message, caller?.GetType(), exception, memberName);
        }

        /// <summary>
        /// With cleanUp false, providers are appended to the existing ones; the same provider added
        /// twice receives each message twice.
        /// </summary>
        public void RegisterLogProviders(bool cleanUp, params ILogProvider[] logProviders)
        {
            if (cleanUp)
            {
                _logProviders.Clear();
            }

            _logProviders.AddRange(logProviders);
        }

        private void LogError(string message, Type callerType, Exception exception, string memberName)
        {
            // The exception is passed to the provider unchanged, alongside the formatted message.
            LogUsingProviders(ErrorLevel, message, callerType, memberName, (logProvider, formattedMessage) => logProvider.Error(formattedMessage, exception));
        }

        private void LogWarning(string message, Type callerType, Exception exception, string memberName)
        {
            LogUsingProviders(WarningLevel, message, callerType, memberName, (logProvider, formattedMessage) => logProvider.Warning(formattedMessage, exception));
        }

        private void LogInfo(string message, Type callerType, string memberName)
        {
            LogUsingProviders(InfoLevel, message, callerType, memberName, (logProvider, formattedMessage) => logProvider.Info(formattedMessage));
        }

        private void LogDebug(string message, Type callerType, string memberName)
        {
        }

        /// <summary>
        /// For level "ERROR", type MyApp.Foo, method Save and message "failed", this builds "ERROR:
        /// MyApp.Foo.Save - failed"; a null type leaves the part before the dot empty. A provider
        /// that throws stops the loop, so the providers after it get nothing.
        /// </summary>
        private void LogUsingProviders(string logLevel, string message, Type callerType, string callerMethod, Action<ILogProvider, string> logAction)
        {
            var messageToLog = $"{logLevel}: {callerType}.{callerMethod} - {message}";
            foreach (var logProvider in _logProviders)
            {
                logAction.Invoke(logProvider, messageToLog);
            }
        }
    }
}
