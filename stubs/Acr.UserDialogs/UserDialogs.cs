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

        /// <summary>
        /// Android: names the activity dialogs attach to. The stand-in takes it as object, so this
        /// assembly stays free of Android types; the app then installs its UserDialogsImpl as
        /// Instance (stubs/Android).
        /// </summary>
        public static void Init(Func<object> topActivityFunc)
        {
        }
    }
}
