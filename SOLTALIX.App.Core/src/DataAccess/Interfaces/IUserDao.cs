using SOLTALIX.App.Core.Models;

namespace SOLTALIX.App.Core.DataAccess.Interfaces
{
    public interface IUserDao
    {
        /// <summary>
        /// Gets the current user type from database
        /// </summary>
        User GetCurrentUser();

        /// <summary>
        /// Saves the current user 
        /// </summary>
        void SaveCurrentUser(User user);

        /// <summary>
        /// Clears just the current user
        /// </summary>
        void ClearCurrentUser();
    }
}
