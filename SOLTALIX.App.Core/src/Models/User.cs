/*
 * The signed-in user, with role flags, settings, permissions and the current administration.
 * UserSettings turns optional bookkeeping features on or off.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models
{
    public class User
    {
        public int Id { get; set; }

        /// <summary>
        /// Administratie Basis Id
        /// </summary>
        public int AbId { get; set; }
        public string Name { get; set; }

        public string Username { get; set; }

        public string Email { get; set; }

        public bool IsAccountant { get; set; }
        public int AccountantId { get; set; }

        public bool IsSuper { get; set; }

        public UserSettings UserSettings { get; set; }

        /// <summary>
        /// Starts as an empty list, so reading Permissions gives an empty collection rather than
        /// null unless it is set to null.
        /// </summary>
        public IList<Permission> Permissions { get; set; } = new List<Permission>();

        public AdministratieInfo CurrentAdministratie { get; set; }
    }



    public class UserSettings
    {
        public bool UseMemoriaal { get; set; }

        public bool UseBoekstuk { get; set; }
    }
}
