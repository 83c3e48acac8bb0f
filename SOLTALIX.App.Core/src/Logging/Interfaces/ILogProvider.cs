/*
 * Sink for log messages at four levels; only warnings and errors can carry an exception.
 */
using System;
using System.Diagnostics;
using SOLTALIX.App.Core.Logging.Models;

namespace SOLTALIX.App.Core.Logging.Interfaces
{
    public interface ILogProvider
    {
        void Debug(string message);
        void Info(string message);
        void Warning(string message, Exception exception = null);
        void Error(string message, Exception exception = null);
    }
}
