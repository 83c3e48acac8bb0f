// Stands in for Syncfusion.Licensing.SyncfusionLicenseProvider (Syncfusion, paid licence).
using System;

namespace Syncfusion.Licensing
{
    /// <summary>
    /// The licence check. No licence can be had for this build, so every key is refused, as a
    /// licence server refuses one it does not know; the refusal is written once to standard
    /// output and the controls go on working.
    /// </summary>
    public static class SyncfusionLicenseProvider
    {
        private static readonly object _lock = new object();
        private static bool _refusalShown;

        public static void RegisterLicense(string licenseKey)
        {
            lock (_lock)
            {
                if (_refusalShown)
                {
                    return;
                }
                _refusalShown = true;
            }
            var what = string.IsNullOrWhiteSpace(licenseKey) ? "No licence key was given" : "The licence key was refused";
            Console.WriteLine($"Syncfusion licence: {what}; this application runs unlicensed.");
        }
    }
}
