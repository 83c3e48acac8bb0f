/*
 * Stores Log documents using only the generic base operations, in a collection named after the
 * type.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Logging.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class LogDao : DaoBase<Log>, ILogDao
    {
    }
}
