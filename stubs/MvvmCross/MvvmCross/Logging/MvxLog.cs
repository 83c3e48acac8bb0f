// Stands in for MvvmCross: the framework's own log, written to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace MvvmCross.Logging
{
    public static class MvxLog
    {
        public static void Warn(string message)
        {
            Trace.WriteLine($"MvvmCross warning: {message}");
        }

        public static void Error(string message, Exception exception)
        {
            Trace.WriteLine($"MvvmCross error: {message}: {exception}");
        }
    }
}
