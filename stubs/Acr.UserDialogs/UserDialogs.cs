// Stands in for Acr.UserDialogs: the static access point to the platform's dialog service.
using System;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        private static IUserDialogs _instance;

        /// <summary>
        /// The platform installs its implementation here (Init on Android, or by setting it).
        /// </summary>
        public static IUserDialogs Instance
        {
            get => _instance ?? throw new InvalidOperationException(
                "UserDialogs.Instance is not set: the platform must install its implementation first (UserDialogs.Init).");
            set => _instance = value;
        }
    }
}
