/*
 * Builds the analytics event names as strings. Each nested class holds a private prefix for one
 * area and exposes names formed by appending a suffix to it, so Login.Pin reads "Login_Pincode".
 * The outer class holds one suffix that several nested classes reuse for their delete events. Most
 * names are get-only properties that concatenate on every read. Those in Tijdregistratie, and
 * Offerte.Save, are static fields set once when their class is initialized.
 */
namespace SOLTALIX.App.Core.Constants
{
    public static class AnalyticsEvents
    {
        /// <summary>
        /// Nested classes can read this private field of the enclosing class, so Uren.Delete yields
        /// "Uren_Verwijderd" and Relatie.Delete yields "Relatie_Verwijderd".
        /// </summary>
        private static string _delete = "Verwijderd";

        public static class Administraties
        {
            private static string _base = "Administraties_";

            public static string SwitchAdministratie => _base + "Gewisseld";
        }

        public static class Login
        {
            private static string _base = "Login_";

            public static string Credentials => _base + "Credentials";
            public static string TwoFactor => _base + "TwoFactor";
            public static string Pin => _base + "Pincode";
            public static string Biometric => _base + "Biometrisch";
        }

        public static class Logout
        {
            private static string _base = "Uitloggen_";

            public static string DifferentUser => _base + "AndereGebruiker";
            public static string ForgotPincode => _base + "PincodeVergeten";
            public static string TokenExpired => _base + "LoginVerlopen";
            public static string InSettingsMenu => _base + "InInstellingen";
        }

        public static class Bestanden
        {
            private static string _base = "Bestanden_";

            public static string Created => _base + "Created";
            public static string CroppedPhoto => _base + "CroppedFoto";
        }

        public class Directory
        {
            /// <summary>
            /// This prefix already contains "Bestanden_", so Form reads "Bestanden_Map_Form" and
            /// sorts next to the Bestanden names.
            /// </summary>
            private static string _base = "Bestanden_Map_";

            public static string Form => _base + "Form";
        }

        public static class Uren
        {
            private static string _base = "Uren_";

            public static string Form => _base + "Form";
            public static string Delete => _base + _delete;
        }

        public class Relatie
        {
            private static string _base = "Relatie_";

            public static string Form => _base + "Form";
            public static string KvkSearched => _base + "KvkZoek";
            public static string Delete => _base + _delete;
        }

        public class Facturen
        {
            private static string _base = "Facturen_";

            public static string Form => _base + "Form";
            public static string Delete => _base + _delete;
            public static string MeerOptiesChanged => _base + "MeerOpties";
            /// <summary>
            /// Shares its suffix with Offerte.SendEmail, so the two names differ only by prefix:
            /// "Facturen_EmailVerstuurd" and "Offerte_EmailVerstuurd".
            /// </summary>
            public static string SendEmail => _base + "EmailVerstuurd";
        }

        public class Feedback
        {
            private static string _base = "Feedback_";

            public static string Send => _base + "SuggestieVerstuurd";
            public static string Positive => _base + "Tevreden";
            public static string Negative => _base + "NietTevreden";
        }

        public class DashboardAddButton
        {
            private static string _base = "Dashboard_Toevoegen_";

            /// <summary>
            /// Every name here shares the "Dashboard_Toevoegen_" prefix; Factuur reads
            /// "Dashboard_Toevoegen_Factuur", which is distinct from Facturen.Form.
            /// </summary>
            public static string Uur => _base + "Uur";
            public static string Bestand => _base + "Bestand";
            public static string FotoMaken => _base + "FotoMaken";
            public static string ScanMaken => _base + "ScanMaken";
            public static string Relatie => _base + "Relatie";
            public static string Lid => _base + "Lid";
            public static string Factuur => _base + "Factuur";
            public static string Offerte => _base + "Offerte";
        }

        public class Mutaties
        {
            private static string _base = "Mutaties_";

            public static string Form => _base + "Form";
        }

        public class Settings
        {
            private static string _base = "Settings_";

            public static string ChangeTabs => _base + "MenuInstellen";
        }

        public class OfferteVoortgang
        {
            private static string _base = "OfferteVoortgang_";

            public static string Form => _base + "Form";
            public static string Delete => _base + _delete;
        }

        public class Tijdregistratie
        {
            private static string _base = "Tijdregistratie_";

            /// <summary>
            /// These are static fields, not properties, so each is computed once during type
            /// initialization. Field initializers run in textual order, so _base must stay declared
            /// above them. Otherwise they would be built from a null prefix and read just "Start".
            /// </summary>
            public static string Start = _base + "Start";
            public static string Stop = _base + "Stop";
            public static string Reset = _base + "Reset";
            public static string Register = _base + "Register";
        }

        public class Offerte
        {
            private static string _base = "Offerte_";

            /// <summary>
            /// A field computed once that reads "Offerte_Created", using the same suffix as
            /// Bestanden.Created.
            /// </summary>
            public static string Save = _base + "Created";
            public static string Form => _base + "Form";
            public static string SendEmail => _base + "EmailVerstuurd";
        }

        public class OfferteAgenda
        {
            private static string _base = "OfferteAgenda_";

            public static string Form => _base + "Form";
            public static string Delete => _base + _delete;
        }
    }
}
