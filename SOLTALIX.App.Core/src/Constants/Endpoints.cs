/*
 * Builds the relative request paths for the app's REST API and holds the few absolute web
 * addresses and browser launch settings the app uses. Most paths start with BaseUrl, which is the
 * API version plus a slash, so Auth.Login yields "v4/auth/login". The nested static classes group
 * paths by resource, and most compute their strings on each access. Templates carry
 * composite-format placeholders such as {0} and {1}, which callers fill before use. The
 * environment is chosen separately through SetEnvironment, which picks one
 * EnvironmentConfigurations entry; IsProduction reads that choice.
 */
using System;
using SOLTALIX.App.Core.Constants.Models;
using Xamarin.Essentials;

namespace SOLTALIX.App.Core.Constants
{
    public static class Endpoints
    {
        /// <summary>
        /// Every versioned path derives from this value through BaseUrl, so changing it moves all
        /// of them at once; AppVersion, Account and Support do not use it.
        /// </summary>
        public const string ApiVersion = "v4";
        /// <summary>
        /// Composite-format query suffix: string.Format(PaginatedSuffix, 2, 50) gives
        /// "?page=2&amp;pageSize=50".
        /// </summary>
        public const string PaginatedSuffix = "?page={0}&pageSize={1}";

        /// <summary>
        /// Written only by SetEnvironment. Until the first call it holds its type's default, so
        /// IsProduction and other readers of it need SetEnvironment to have run first.
        /// </summary>
        public static EnvironmentConfiguration CurrentEnvironment { get; private set; }
        /// <summary>
        /// Evaluates to "v4/" on each access and has no leading slash, so every path built from it
        /// is relative.
        /// </summary>
        private static string BaseUrl => $"{ApiVersion}/";

        /// <summary>
        /// True only when the selected configuration's Environment is Production, which includes
        /// the fallback SetEnvironment picks for unrecognised values.
        /// </summary>
        public static bool IsProduction => CurrentEnvironment.Environment == EnvironmentType.Production;

        /// <summary>
        /// The public website, opened from the support page.
        /// </summary>
        public static string ActiveDomain => Support.Website;

        public static string AppStoreUri => AppConstants.AppStore;

        public static string PlayStoreUri => AppConstants.PlayStore;

        /// <summary>
        /// Store pages and the website open in the device's own browser app; the account pages open
        /// in the browser the system prefers (in-app where it can).
        /// </summary>
        public static BrowserLaunchOptions ExternalBrowserLaunchOptions => new BrowserLaunchOptions { LaunchMode = BrowserLaunchMode.External };

        /// <summary>
        /// Like ExternalBrowserLaunchOptions, this builds a new instance on each access, so a
        /// caller that adjusts its settings affects no other caller.
        /// </summary>
        public static BrowserLaunchOptions DefaultBrowserLaunchOptions => new BrowserLaunchOptions { LaunchMode = BrowserLaunchMode.SystemPreferred };

        /// <summary>
        /// Maps the enum to one of the five preconfigured EnvironmentConfigurations entries;
        /// Development selects the entry named Dev. Any other value, such as an integer cast to
        /// EnvironmentType with no matching member, falls to the discard arm and selects
        /// Production.
        /// </summary>
        public static void SetEnvironment(EnvironmentType environment)
        {
            CurrentEnvironment = environment switch
            {
                EnvironmentType.Production => EnvironmentConfigurations.Production,
                EnvironmentType.Acceptance => EnvironmentConfigurations.Acceptance,
                EnvironmentType.Test => EnvironmentConfigurations.Test,
                EnvironmentType.Development => EnvironmentConfigurations.Dev,
                EnvironmentType.Local => EnvironmentConfigurations.Local,
                _ => EnvironmentConfigurations.Production
            };
        }

        public static class Abonnementen
        {
            private const string Prefix = "abonnementen";

            public static string Rest => $"{BaseUrl}{Prefix}";

            /// <summary>
            /// {0} is the one path parameter: string.Format with 12 gives
            /// "v4/abonnementen/countwithincasso/12".
            /// </summary>
            public static string CountWithIncassoForRelatie => BaseUrl + "abonnementen/countwithincasso/{0}";
        }

        public static class Activiteiten
        {
            private const string Prefix = "activiteiten";

            public static string Rest => BaseUrl + Prefix;

            /// <summary>
            /// Gives "v4/activiteiten?page={0}&amp;pageSize={1}", so the page number fills {0} and
            /// the page size fills {1}.
            /// </summary>
            public static string Paginated => BaseUrl + Prefix + "?page={0}&pageSize={1}";

            public static string PickerList => BaseUrl + Prefix + "/pickerlist";
        }

        public static class Administratie
        {
            private const string Prefix = "administraties";

            public static string OwnAdministraties => BaseUrl + "administraties";

            public static string AccountantAdministraties => BaseUrl + "administraties/accountant";
        }

        public static class AppVersion
        {
            private const string Prefix = "appversion";

            /// <summary>
            /// These two paths omit BaseUrl and so carry no version segment: Validate is
            /// "appversion/validate" whatever ApiVersion is.
            /// </summary>
            public static string Validate => Prefix + "/validate";

            public static string AvailableVersions => Prefix + "/AvailableVersions";
        }

        public static class Artikelen
        {
            private const string Prefix = "artikelen";

            /// <summary>
            /// Unlike most members here, these are static fields, evaluated once when the class is
            /// first used. The result matches what a property would give, because BaseUrl depends
            /// only on the constant ApiVersion.
            /// </summary>
            public static string Rest = $"{BaseUrl}{Prefix}";
            /// <summary>
            /// The doubled braces in the interpolated string produce a literal placeholder, so
            /// Artikel is "v4/artikelen/{0}" and stays a format template.
            /// </summary>
            public static string Artikel = $"{Rest}/{{0}}";

            /// <summary>
            /// The search text is placed into the query string at {0}. The template does no
            /// URL-escaping, so any escaping is left to the caller.
            /// </summary>
            public static string Pickerlist => Rest + "/pickerlist?query={0}";
        }

        public static class Auth
        {
            private const string Prefix = "auth";

            public static string Login => BaseUrl + Prefix + "/login";

            public static string LoginTwoFactor => BaseUrl + Prefix + "/logintwofactor";

            public static string Renew => BaseUrl + Prefix + "/renew";

            public static string UserInfo => BaseUrl + Prefix + "/userinfo";

            public static string Switch => BaseUrl + Prefix + "/switch/{0}";

            public static string Logout => BaseUrl + Prefix + "/logout";
        }

        public static class Balans
        {
            private const string Prefix = "balans";

            public static string Rest => BaseUrl + Prefix;
        }

        public static class Bestanden
        {
            private const string Prefix = "bestanden";

            /// <summary>
            /// Every other Bestanden path builds on Rest, so they all share the "v4/bestanden"
            /// root; only Bijlagen takes a parameter.
            /// </summary>
            public static string Rest => BaseUrl + Prefix;

            public static string Scan => Rest + "/scan";

            public static string Download => Rest + "/download";

            public static string Bestand => Rest + "/bestand";

            public static string Upload => Rest + "/upload";

            public static string Bijlagen => Rest + "/bijlagen/{0}";

            public static string Directory => Rest + "/directory";
        }

        public static class Dashboard
        {
            /// <summary>
            /// Prefix here is a property that already includes BaseUrl, so SaldoOpenPosten becomes
            /// "v4/dashboard/saldo/openposten".
            /// </summary>
            private static string Prefix => BaseUrl + "dashboard";

            public static string SaldoBetalingsmiddelen => Prefix + "/saldo/betalingsmiddelen";

            public static string SaldoOpenPosten => Prefix + "/saldo/openposten";

            public static string WinstVerlies => Prefix + "/winstverlies";
        }

        public static class BtwCodes
        {
            private const string Prefix = "btwcodes";

            /// <summary>
            /// Rest is private, so only the derived paths are exposed. They chain:
            /// VerkoopPickerlist is Verkoop plus "/pickerlist", giving
            /// "v4/btwcodes/verkoop/pickerlist".
            /// </summary>
            private static string Rest => BaseUrl + Prefix;

            public static string VerkoopPickerlist => Verkoop + "/pickerlist";

            public static string InkoopPickerlist => Inkoop + "/pickerlist";

            public static string Verkoop => Rest + "/verkoop";

            public static string Inkoop => Rest + "/inkoop";

            public static string AllPickerList => Rest + "/all/pickerlist";
        }

        public static class Eenheid
        {
            /// <summary>
            /// Prefix is a public, non-readonly field that Rest reads on each access, so
            /// reassigning it changes Rest from then on; Feedback follows the same pattern.
            /// </summary>
            public static string Prefix = "eenheden";

            public static string Rest => BaseUrl + Prefix;
        }

        public static class Facturen
        {
            private const string Prefix = "facturen";

            public static string Rest => BaseUrl + Prefix;

            /// <summary>
            /// {0} sits mid-path: string.Format(Download, 7) gives "v4/facturen/7/download".
            /// MailData has the same shape.
            /// </summary>
            public static string Download => Rest + "/{0}/download";

            public static string Filter => Rest + "/filter";

            public static string NextFactuurData => Rest + "/nextfactuurdata";

            public static string Settings => Rest + "/settings";

            public static string CalculateTotals => Rest + "/calculatetotals";

            public static string CalculatePrijsExcl => Rest + "/calculateprijsexcl";

            public static string CalculatePrijsIncl => Rest + "/calculateprijsincl";

            public static string Mail => Rest + "/mail";

            public static string MailData => Rest + "/{0}/maildata";
        }

        public static class FactuurSjablonen
        {
            private const string Prefix = "factuursjablonen";

            public static string Rest => BaseUrl + Prefix;

            public static string PickerList => Rest + "/pickerlist";
        }

        public static class Feedback
        {
            public static string Prefix = "feedback";

            public static string Rest => BaseUrl + Prefix;
        }

        public static class EmailSjablonen
        {
            private const string Prefix = "emailsjablonen";

            public static string Rest => BaseUrl + Prefix;

            public static string FactuurPickerList => Rest + "/factuur/pickerlist";

            public static string OffertePickerList => Rest + "/offerte/pickerlist";
        }

        public static class Projecten
        {
            private const string Prefix = "projecten";

            public static string Rest => BaseUrl + Prefix;

            public static string PickerList => BaseUrl + "projecten/pickerlist";
        }

        public static class Relaties
        {
            private const string Prefix = "relaties";

            public static string Rest => BaseUrl + Prefix;

            /// <summary>
            /// Most Relaties paths write "relaties" out as a literal instead of using Prefix, so
            /// renaming the resource means editing each literal.
            /// </summary>
            public static string Pickerlist => BaseUrl + "relaties/pickerlist?query={0}";

            public static string Filter => BaseUrl + "relaties/filter";

            public static string CustomFields => $"{BaseUrl}relaties/customfields";
            public static string NextRelatieData => BaseUrl + "relaties/nextrelatiedata";

            public static string ValidateBtw => BaseUrl + "relaties/validatebtwnummer/{0}";
            
            /// <summary>
            /// MailingLijsten and MailingLijstenUpdate produce the identical template
            /// "v4/relaties/{0}/mailinglijst"; Leden has the same pair.
            /// </summary>
            public static string MailingLijsten => BaseUrl + "relaties/{0}/mailinglijst";

            public static string MailingLijstenUpdate => BaseUrl + "relaties/{0}/mailinglijst";

            public static string KvkSearch => BaseUrl + "relaties/kvk/{0}";

            public static string KvkVestigingAdres => BaseUrl + "relaties/kvkvestiging/{0}/adres";

            /// <summary>
            /// Takes two path parameters, filled in order: string.Format(AddressSearch, "a", "b")
            /// gives "v4/relaties/a/b".
            /// </summary>
            public static string AddressSearch => BaseUrl +"relaties/{0}/{1}";
        }

        public static class Iban
        {
            private const string Prefix = "iban";

            public static string Rest => BaseUrl + Prefix;

            public static string Validate => BaseUrl + "iban/validate/{0}";
        }

        public static class StandaardFacturen
        {
            private const string Prefix = "standaardfacturen";

            public static string Rest => BaseUrl + Prefix;

            public static string Pickerlist => BaseUrl + "standaardfacturen/pickerlist?query={0}";
        }

        public static class Uren
        {
            private const string Prefix = "uren";

            public static string Rest => BaseUrl + Prefix;

            /// <summary>
            /// Despite the name, this yields "v4/uren/filter" and has no page or pageSize
            /// placeholders.
            /// </summary>
            public static string Paginated => BaseUrl + "uren/filter";

            public static string NextData => Rest + "/nextdata";
        }

        public static class Users
        {
            private const string Prefix = "users";

            public static string Rest => BaseUrl + Prefix;

            public static string PickerList => BaseUrl + "users/pickerlist";
        }

        public static class OpenPosten
        {
            private const string Prefix = "openposten";

            public static string Debiteuren => BaseUrl + "openposten/debiteuren";

            public static string Crediteuren => BaseUrl + "openposten/crediteuren";

            public static string Details => BaseUrl + "openposten/details/{0}/{1}";
        }

        public static class WinstEnVerlies
        {
            private const string Prefix = "winstverlies";

            /// <summary>
            /// The value ends in a slash: "v4/winstverlies/overzicht/".
            /// </summary>
            public static string Overzicht => BaseUrl + "winstverlies/overzicht/";
        }

        public static class Grootboek
        {
            private const string Prefix = "grootboek";

            public static string Overzicht => BaseUrl + "grootboek/overzicht";
        }

        public static class Grootboekrekeningen
        {
            private const string Prefix = "grootboekrekeningen";

            public static string Rest => BaseUrl + Prefix;

            /// <summary>
            /// Mixes a path parameter and a query parameter: {0} is the segment after "mutaties/"
            /// and {1} is the query text, giving
            /// "v4/grootboekrekeningen/mutaties/{0}/pickerlist?query={1}".
            /// </summary>
            public static string MutatiePickerlist => Rest + "/mutaties/{0}/pickerlist?query={1}";

            public static string MutatieTegenrekeningenPickerlist => Rest + "/mutaties/{0}/tegenrekeningen/pickerlist?query={1}";

            public static string TegenrekeningenPickerlist => Rest + "/tegenrekeningen/pickerlist?query={0}";

            public static string DebiteurenPickerlist => Rest + "/debiteurenrekeningen/pickerlist?query={0}";

            public static string CrediteurenPickerlist => Rest + "/crediteurenrekeningen/pickerlist?query={0}";
        }

        public static class Saldo
        {
            private const string Prefix = "saldo";

            public static string BetalingsMiddelen => BaseUrl + "saldo/betalingsmiddelendetails";
        }

        public static class Settings
        {
            private const string Prefix = "settings";

            /// <summary>
            /// Rest is private, so AdministratieSettings ("v4/settings/administratie") is the only
            /// path exposed.
            /// </summary>
            private static string Rest => BaseUrl + Prefix;

            public static string AdministratieSettings => Rest + "/administratie";
        }

        public static class Kostenplaatsen
        {
            private const string Prefix = "kostenplaatsen";
            public static string Rest => BaseUrl + Prefix;
        }

        public static class Leden
        {
            private const string Prefix = "leden";

            public static string Rest => BaseUrl + Prefix;

            public static string Filter => BaseUrl + "leden/filter";

            public static string NextLidData => BaseUrl + "leden/nextliddata";
            
            public static string MailingLijsten => BaseUrl + "leden/{0}/mailinglijst";

            public static string MailingLijstenUpdate => BaseUrl + "leden/{0}/mailinglijst";
        }

        public static class Mailinglijsten
        {
            private const string Prefix = "mailinglijsten";

            public static string Pickerlist => BaseUrl + "mailinglijsten/pickerlist";
        }

        public static class Mutatie
        {
            private const string Prefix = "mutaties";

            public static string Rest => BaseUrl + Prefix;

            public static string Filter => Rest + "/filter";
            public static string NextMutatieData => BaseUrl + "mutaties/nextmutatiedata/{0}";
        }

        public static class Offertes
        {
            private const string Prefix = "offertes";

            public static string Rest => BaseUrl + Prefix;

            public static string Filter => Rest + "/filter";

            /// <summary>
            /// Offertes paths that contain {0} place it right after "offertes/"; for example,
            /// Voortgang becomes "v4/offertes/{0}/voortgang".
            /// </summary>
            public static string Voortgang => Rest + "/{0}/voortgang";

            public static string NextData => Rest + "/nextdata";

            public static string Mail => Rest + "/mail";

            public static string MailData => Rest + "/{0}/maildata";

            public static string Download => Rest + "/{0}/download";

            public static string Afspraken => Rest + "/{0}/afspraken";
        }

        public static class Offerteregels
        {
            private const string Prefix = "offerteregels";

            public static string Rest => BaseUrl + Prefix;

            public static string Bulk => Rest + "/bulk";
        }

        public static class Offertestatussen
        {
            private const string Prefix = "offertestatussen";
            
            public static string Rest => BaseUrl + Prefix;
            
            public static string Pickerlist => Rest + "/pickerlist";

            
        }

        public static class OfferteSjablonen
        {
            private const string Prefix = "offertesjablonen";

            /// <summary>
            /// Rest is private here, unlike in Offertestatussen and VoortgangSoorten, so only
            /// Pickerlist is reachable.
            /// </summary>
            private static string Rest => BaseUrl + Prefix;

            public static string Pickerlist => Rest + "/pickerlist";
        }

        public static class VoortgangSoorten
        {
            private const string Prefix = "voortgangsoorten";

            public static string Rest => BaseUrl + Prefix;

            public static string Pickerlist => Rest + "/pickerlist";
        }

        public static class Account
        {
            /// <summary>
            /// Account and Support hold complete absolute URLs rather than paths relative to the
            /// API, and they do not change with the selected environment.
            /// </summary>
            public const string ForgotUsernamePassword =
                "https://secure.ledgerhost.example/bh/?SURL=resetwachtwoord.asp%3FACTION%3DWAT";

            public const string SignUp = "https://secure.ledgerhost.example/bh/proefabonnement.asp?ACTION=ADDNEW&CAMPAIGN=MAPP";
        }

        public static class Support
        {
            /// <summary>
            /// ActiveDomain at the top of Endpoints returns this value.
            /// </summary>
            public const string Website = "https://www.ledgerhost.example";
        }
    }
}
