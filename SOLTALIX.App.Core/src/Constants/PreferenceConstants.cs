/*
 * Preference key names, grouped by feature in nested classes, plus one list of keys. The string
 * values are the stored keys, so changing a value no longer matches data saved under the old
 * string.
 */
using System;

namespace SOLTALIX.App.Core.Constants
{
    public static class PreferenceConstants
    {
        public const string SelectedAdministratieCount = "NrofAdminSelections";
        public const string SelectedAdministratie = "SelectedAdministratie";
        public const string Environment = "Environment";
        public const string V1Files = "Scans";
        public const string ScanEnabled = "ScanEnabled";

        /// <summary>
        /// Holds every key declared in this class except V1Files, seventeen in all. A newly added
        /// key is not in this list unless it is added here too.
        /// </summary>
        public static readonly string[] SafeToRemoveKeys =
        {
            SelectedAdministratieCount,
            SelectedAdministratie,
            Environment,
            ScanEnabled,
            Factureren.EmailFactuurNaOpslaan,
            Factureren.AdvancedEnabled,
            Factureren.LastSelectedRegelBtwCode,
            Factureren.LastSelectedTegenrekening,
            User.SessionCount,
            User.BeenAskedForFeedback,
            Bestanden.ExternalFilePath,
            Bestanden.ExternalFileName,
            Tijdregistratie.TijdregistratieStart,
            Tijdregistratie.TijdregistratieElapsedSeconds,
            ProductDienstRegel.LastKortingSoort,
            OfferteAndFactuur.LastOfferteOrFactuurInclusiefBtw,
            Navigation.FirstAppView
        };

        public class Factureren
        {
            public const string AdvancedEnabled = nameof(Factureren) + "." + nameof(AdvancedEnabled);
            /// <summary>
            /// The stored string is Factureren.RegelBtwCode, not the member name. Renaming this
            /// constant keeps the key, while renaming a nameof-built one such as AdvancedEnabled
            /// changes it.
            /// </summary>
            public const string LastSelectedRegelBtwCode = nameof(Factureren) + "." + "RegelBtwCode";

            public const string LastSelectedTegenrekening =
                nameof(Factureren) + "." + "RegelTegenrekening";

            /// <summary>
            /// Unlike the other Factureren keys, this one has no Factureren. prefix, so its value
            /// is just EmailFactuurNaOpslaan.
            /// </summary>
            public const string EmailFactuurNaOpslaan = nameof(EmailFactuurNaOpslaan);
        }

        public class ProductDienstRegel
        {
            public const string LastKortingSoort = nameof(LastKortingSoort);
        }

        public class User
        {
            /// <summary>
            /// There is no dot separator here, so the key is UserSessionCount.
            /// </summary>
            public const string SessionCount = nameof(User) + "SessionCount";
            public const string BeenAskedForFeedback = nameof(User) + "BeenAskedForFeedback";
        }

        public class Bestanden
        {
            public const string ExternalFilePath = nameof(Bestanden) + "." + nameof(ExternalFilePath);
            public const string ExternalFileName = nameof(Bestanden) + "." + nameof(ExternalFileName);
        }

        public class Tijdregistratie
        {
            /// <summary>
            /// Concatenates to TijdregistratieStartTime.
            /// </summary>
            public const string TijdregistratieStart = ("Tijdregistratie" + "Start" + "Time");

            public const string TijdregistratieElapsedSeconds =
                "Tijdregistratie" + "Elapsed" + "Seconds";
        }

        public class OfferteAndFactuur
        {
            public const string LastOfferteOrFactuurInclusiefBtw = nameof(LastOfferteOrFactuurInclusiefBtw);
        }

        public class Navigation
        {
            public const string FirstAppView = "Nav" + nameof(FirstAppView);
        }
    }
}
