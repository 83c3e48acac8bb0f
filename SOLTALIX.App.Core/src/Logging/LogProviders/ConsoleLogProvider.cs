/*
 * Writes log messages to the console; errors and warnings get a level prefix and the exception
 * message, while debug and info messages are written as they are.
 */
using SOLTALIX.App.Core.Logging.Interfaces;
using System;

namespace SOLTALIX.App.Core.Logging.LogProviders
{
    public class ConsoleLogProvider : ILogProvider
    {
        public void Debug(string message)
        {
            Console.WriteLine(message);
        }

        public void Error(string message, Exception exception = null)
        {
            Log("Error: ", message, exception);
        }

        public void Info(string message)
        {
            // A null message prints an empty line.
            Console.WriteLine(message ?? "");
        }

        public void Warning(string message, Exception exception = null)
        {
            Log("Warning: ", message, exception);
        }

        /// <summary>
        /// With prefix "Error: ", message "Save failed" and an exception message "Timeout", this
        /// writes "Error: Save failed: Timeout".
        /// </summary>
        private void Log(string prefix, string message, Exception exception = null)
        {
            var exceptionMessage = string.Empty;
            if (exception != null)
            {
                exceptionMessage = ": " + exception.Message;
            }

            Console.WriteLine(prefix + message + exceptionMessage);
        }
    }
}
