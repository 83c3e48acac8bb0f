/*
 * Log provider whose stored logs can be read back through GetLogs, and which can be switched off
 * and on.
 */
using SOLTALIX.App.Core.Logging.Models;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Logging.Interfaces
{
    public interface IDatabaseLogProvider : ILogProvider
    {
        IList<Log> GetLogs();
        void Disable();
        void Enable();
    }
}
