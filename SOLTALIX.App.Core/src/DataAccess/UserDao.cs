/*
 * Keeps the current User in a collection named User: saving upserts by id, reading returns the
 * first stored document, and clearing drops the whole collection.
 */
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess
{
    public class UserDao : DaoBase, IUserDao
    {
        public void ClearCurrentUser() => LiteDatabase.DropCollection(nameof(User));

        public User GetCurrentUser() => GetItem<User>();

        public void SaveCurrentUser(User user) => AddOrUpdate(user);
    }
}
