/*
 * Keeps the selected backend environment in memory and in preferences, so a non-production build
 * can restore it on the next start.
 */
using SOLTALIX.App.Core.Constants.Models;
using SOLTALIX.App.Core.Constants;
using MvvmCross;
using SOLTALIX.App.Core.Wrappers.Interfaces;

namespace SOLTALIX.App.Core.Utils
{
    public static class EnvironmentHelper
    {
        public static void LoadSelectedEnvironment()
        {
            // A build that starts in production never picks up a stored choice.
            if (Endpoints.CurrentEnvironment.Environment == EnvironmentType.Production)
            {
                return;
            }

            // The current environment is the default when nothing is stored; the key is the one
            // SaveEnvironment writes.
            Endpoints.SetEnvironment((EnvironmentType)Mvx.IoCProvider.Resolve<IPreferences>().Get(PreferenceConstants.Environment, (int)Endpoints.CurrentEnvironment.Environment));
        }

        public static void SaveEnvironment(EnvironmentType environmentType)
        {
            // Memory is updated first, and then the value is stored as an int under the key
            // LoadSelectedEnvironment reads.
            Endpoints.SetEnvironment(environmentType);
            Mvx.IoCProvider.Resolve<IPreferences>().Set(PreferenceConstants.Environment, (int)environmentType);
        }
    }
}
