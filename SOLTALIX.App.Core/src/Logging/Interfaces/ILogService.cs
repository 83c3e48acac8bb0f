/*
 * Logging front end: callers pass themselves or their type plus a message, and the compiler fills
 * in the calling member's name through CallerMemberName. Each of the four levels has both a Type
 * and an object overload.
 */
using System;
using System.Runtime.CompilerServices;

namespace SOLTALIX.App.Core.Logging.Interfaces
{
    public interface ILogService
    {
        /// <summary>
        /// Providers come in through params, so a call can pass any number of them, including none.
        /// </summary>
        void RegisterLogProviders(bool cleanUp, params ILogProvider[] logProviders);

        #region Debug

        /// <summary>
        /// A string passed as a third argument replaces the compiler-filled member name, so Debug
        /// and Info calls should stop after the message.
        /// </summary>
        void Debug(Type callerType, string message, [CallerMemberName] string memberName = null);
        void Debug(object caller, string message, [CallerMemberName] string memberName = null);

        #endregion

        #region Info

        void Info(Type callerType, string message, [CallerMemberName] string memberName = null);
        void Info(object caller, string message, [CallerMemberName] string memberName = null);

        #endregion

        #region Warning

        /// <summary>
        /// exception comes before memberName, so passing an exception by position still leaves the
        /// member name to the compiler.
        /// </summary>
        void Warning(Type callerType, string message, Exception exception = null, [CallerMemberName] string memberName = null);
        void Warning(object caller, string message, Exception exception = null, [CallerMemberName] string memberName = null);

        #endregion

        #region Error

        void Error(Type callerType, string message, Exception exception = null, [CallerMemberName] string memberName = null);
        void Error(object caller, string message, Exception exception = null, [CallerMemberName] string memberName = null);

        #endregion
    }
}
