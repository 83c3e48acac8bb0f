/*
 * Keeps only the last EmailFactuur: saving deletes any stored one before inserting the new one,
 * and reading returns it, or null when none was saved.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class EmailFactuurDao : DaoBase<EmailFactuur>, IEmailFactuurDao
    {
        public EmailFactuur GetLastFactuurEmail()
        {
            return GetItem();
        }

        public void SaveLastFactuurEmail(EmailFactuur emailFactuur)
        {
            Overwrite(emailFactuur);
        }
    }
}
