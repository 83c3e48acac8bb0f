/*
 * Keeps one last-used invoice email so it can be read back later.
 */
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    public interface IEmailFactuurDao
    {
        EmailFactuur GetLastFactuurEmail();
        void SaveLastFactuurEmail(EmailFactuur emailFactuur);
    }
}
