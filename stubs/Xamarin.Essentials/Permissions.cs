// Stands in for Xamarin.Essentials: Permissions. A permission is denied until requested; this
// device's user allows every request, and the grant is kept for the rest of the run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        private static readonly HashSet<Type> Granted = new HashSet<Type>();

        /// <summary>
        /// Denied until requested this run, not the platform's status.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            lock (Granted)
            {
                return Task.FromResult(Granted.Contains(typeof(TPermission)) ? PermissionStatus.Granted : PermissionStatus.Denied);
            }
        }

        /// <summary>
        /// Always Granted with no prompt, unlike Xamarin.Essentials, which asks the user and may
        /// return Denied.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            lock (Granted)
            {
                if (Granted.Add(typeof(TPermission)))
                {
                    AppData.Show("Permissions", $"{typeof(TPermission).Name} allowed");
                }
            }

            return Task.FromResult(PermissionStatus.Granted);
        }

        public abstract class BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class Photos : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }
}
