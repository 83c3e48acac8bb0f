/*
 * Drives the app's relatie and lid screens through AppUnderTest and asserts on the rendered Screen
 * text after each Tap and Type. Each test starts a logged-in session. Some tests pass a backend
 * data file that Data builds: it loads AppUnderTest.BackendDataFile, lets a callback rewrite the
 * administraties, and saves the result to a temp file whose path goes to LoggedIn. Assertions
 * match list rows written as fields joined by " | " and detail values written as a label line, a
 * newline and the value. Where a step completes later, WaitFor is used, and the text it returns is
 * sometimes asserted on directly.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class RelatiesTests
    {
        [Fact]
        public void Create_relatie_from_kvk_with_iban_and_nieuwsbrief_shows_in_list_and_details()
        {
            // The default data file has no relaties, so the list starts with its empty message.
            using var app = AppUnderTest.LoggedIn();
            app.Tap("tab Relaties");
            Assert.Contains("Er zijn geen relaties gevonden.", app.Screen);

            app.Tap("(Toevoegen)");
            Assert.Contains("== Relatie toevoegen ==", app.Screen);
            // Tapping "<Label>" on the add form opens the KvK search, and picking a result fills
            // the KvK number and street fields.
            app.Tap("<Label>");
            Assert.Contains("== Zoeken in KvK ==", app.Screen);
            app.Type("Zoeken...", "Bakkerij");
            app.Tap("Bakkerij De Korenschoof B.V. | 30123456 | Utrecht");
            Assert.Contains("veld: 30123456", app.Screen);
            Assert.Contains("veld: Oudegracht 101", app.Screen);

            // Typing the IBAN alone makes the form show the matching BIC before anything is saved.
            app.Type("IBAN", "NL20INGB0001234567");
            Assert.Contains("veld: INGBNL2A", app.Screen);
            app.Tap("Nieuwsbrief");
            app.Type("Branche", "Brood");
            app.Tap("(Opslaan)");
            app.WaitFor("De relatie is toegevoegd.");
            // The row shows code 1 although no code was typed, followed by street, postcode and
            // city.
            Assert.Contains("Bakkerij De Korenschoof B.V. | 1 | Oudegracht 101 | 3511 AB | Utrecht", app.Screen);

            app.Tap("(Bekijken)");
            Assert.Contains("== Bakkerij De Korenschoof B.V. ==", app.Screen);
            Assert.Contains("INGBNL2A", app.Screen);
            Assert.Contains("Nieuwsbriefgroepen\nNieuwsbrief", app.Screen);
            Assert.Contains("Branche\nBrood", app.Screen);

            app.Tap("(menu) Wijzigen");
            // Clearing Branche and saving must remove the value from the details, not keep the old
            // one.
            app.Type("Branche", "");
            app.Tap("(Opslaan)");
            Assert.DoesNotContain("Brood", app.WaitFor("== Bakkerij De Korenschoof B.V. =="));
            // The whole create, view and edit flow must leave Phone.Errors empty.
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Relatie_form_checks_required_fields_iban_postcode_and_the_servers_btw_error()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("tab Relaties");
            app.Tap("(Toevoegen)");
            // Emptying Code leaves two required fields blank, so Count must find the required
            // message on exactly two lines.
            app.Type("Code", string.Empty);
            app.Tap("(Opslaan)");
            Assert.Equal(2, Count(app.Screen, "Dit veld is verplicht."));

            app.Type("Code", "K1");
            app.Type("Bedrijf", "Fietsenmakerij Het Wiel");
            // The IBAN message appears right after typing, without saving, and the field is then
            // cleared so it cannot block the saves below.
            app.Type("IBAN", "NL00INGB0001234567");
            Assert.Contains("Het IBAN-nummer is ongeldig.", app.Screen);
            app.Type("IBAN", string.Empty);
            // The address lookup fills street and city from postcode 3811AB and house number 7,
            // and the saved row shows the postcode as "3811 AB".
            app.Type("Postcode", "3811AB");
            app.Type("Huisnummer", "7");
            app.Tap("(Adres zoeken)");
            Assert.Contains("veld: Langestraat 7", app.Screen);
            Assert.Contains("veld: Amersfoort", app.Screen);

            // An unverified btw-nummer does not stop the form; the server refuses it on the field.
            app.Type("Btw-nummer", "NL123");
            app.Tap("(Opslaan)");
            app.WaitFor("Het btw-nummer is ongeldig.");
            // The form stays open after the refused save, so the next Type edits the same unsaved
            // relatie.
            Assert.Contains("== Relatie toevoegen ==", app.Screen);

            app.Type("Btw-nummer", "NL123456782B01");
            app.Tap("(Opslaan)");
            app.WaitFor("De relatie is toegevoegd.");
            Assert.Contains("Fietsenmakerij Het Wiel | K1 | Langestraat 7 | 3811 AB | Amersfoort", app.Screen);
        }

        [Fact]
        public void Leden_tab_hides_inactive_leden_until_asked_searches_and_adds_a_lid()
        {
            // Vereniging rewrites the second administratie, and the login is for the named
            // vereniging.
            using var app = AppUnderTest.LoggedIn("Sportvereniging De Demo", Vereniging());
            app.Tap("tab Relaties");
            app.Tap("(Leden)");
            Assert.Contains("Anna de Vries | 1", app.Screen);
            Assert.DoesNotContain("Piet Jansen", app.Screen);

            // Inactive leden such as lid 2 stay hidden until this toggle is tapped, and then they
            // show with an "Inactief" column.
            app.Tap("Toon ook inactieve ledenVeld");
            Assert.Contains("Piet Jansen | 2 | Inactief", app.Screen);
            // A search with no match shows the empty message, and clearing it brings the list
            // back; WaitFor is used because the list updates after typing.
            app.Type("Zoeken", "zzz");
            app.WaitFor("Er zijn geen leden gevonden.");
            app.Type("Zoeken", string.Empty);
            app.WaitFor("Anna de Vries | 1");

            app.Tap("(Toevoegen)");
            Assert.Contains("== Lid toevoegen ==", app.Screen);
            // Only Naam is typed, and the saved lid gets number 3, following leden 1 and 2.
            Assert.Contains("Lidnummer *", app.Screen);
            app.Type("Naam", "Kees Bakker");
            app.Tap("(Opslaan)");
            app.WaitFor("Het lid is toegevoegd.");
            Assert.Contains("Kees Bakker | 3", app.Screen);
        }

        [Fact]
        public void Lid_details_contact_the_lid_and_a_changed_machtiging_offers_doorvoeren()
        {
            using var app = AppUnderTest.LoggedIn("Sportvereniging De Demo", Vereniging());
            app.Tap("tab Relaties");
            app.Tap("(Leden)");
            app.Tap("Anna de Vries | 1");
            Assert.Contains("== Anna de Vries ==", app.Screen);

            // Tap returns text in which the launched phone action is recorded, so each contact
            // command is checked against lid 1's mobile number and email from Vereniging.
            Assert.Contains("[PhoneDialer] 0611111111", app.Tap("(CallCommand)"));
            Assert.Contains("[Sms] 0611111111", app.Tap("(MessageCommand)"));
            Assert.Contains("[Email] anna@devries.example", app.Tap("(EmailCommand)"));

            app.Tap("(menu) Wijzigen");
            app.WaitFor("== Lid wijzigen ==");
            // The doorvoeren option is absent until the machtigingskenmerk differs from the stored
            // "LID-1", and then it appears already ticked.
            Assert.DoesNotContain("Machtiging doorvoeren", app.Screen);
            app.Type("Machtigingskenmerk", "LID-1B");
            Assert.Contains("[x] Machtiging doorvoeren in abonnementenVeld", app.Screen);
            app.Tap("(Opslaan)");
            app.WaitFor("LID-1B");
            Assert.Contains("== Anna de Vries ==", app.Screen);
        }

        [Fact]
        public void Delete_relatie_asks_first_and_a_relatie_with_facturen_is_refused()
        {
            // Relatie 1 gets a factuur and relatie 2 has none, so only relatie 2 may be deleted.
            using var app = AppUnderTest.LoggedIn(dataFile: Data(data =>
            {
                var administratie = data["administraties"][0];
                administratie["relaties"] = new JArray(
                    new JObject { ["id"] = 1, ["code"] = "1", ["bedrijf"] = "Bakkerij Jansen" },
                    new JObject { ["id"] = 2, ["code"] = "2", ["bedrijf"] = "Kapsalon Knip" });
                administratie["facturen"] = new JArray(new JObject { ["id"] = 1, ["factuurNummer"] = "20260001", ["relatieId"] = 1 });
            }));
            app.Tap("tab Relaties");
            app.Tap("Kapsalon Knip | 2");
            app.Tap("(menu) Verwijderen");
            app.WaitFor("Weet je zeker dat je Kapsalon Knip wilt verwijderen?");
            // Cancelling the confirm must leave the details open; the menu entry is then awaited
            // with a trailing newline so its whole line is back before the second tap.
            app.Tap("(Annuleren)");
            Assert.Contains("== Kapsalon Knip ==", app.Screen);

            app.WaitFor("(menu) Verwijderen\n");
            app.Tap("(menu) Verwijderen");
            app.WaitFor("wilt verwijderen?");
            app.Tap("(OK)");
            app.WaitFor("Kapsalon Knip is verwijderd.");
            Assert.DoesNotContain("Kapsalon Knip | 2", app.Screen);

            app.Tap("Bakkerij Jansen | 1");
            app.Tap("(menu) Verwijderen");
            app.WaitFor("wilt verwijderen?");
            app.Tap("(OK)");
            app.WaitFor("kan niet worden verwijderd");
            Assert.Contains("Deze relatie heeft facturen, offertes of boekingen en kan niet worden verwijderd.", app.Screen);
        }

        /// <summary>
        /// Splits on '\n' and counts lines, not occurrences: a line holding the text twice counts
        /// once, and two lines each holding it once give 2.
        /// </summary>
        private static int Count(string screen, string text) => screen.Split('\n').Count(l => l.Contains(text));

        /// <summary>The vereniging with lid 1 (SEPA machtiging, an abonnement with incasso) and the inactive lid 2.</summary>
        private static string Vereniging() => Data(data =>
        {
            // Index 1 is the second administratie; isLid marks both relaties as leden, and only
            // lid 1 has contact data, an IBAN, a SEPA machtiging and, through relatieId, an
            // abonnement with incasso.
            var vereniging = data["administraties"][1];
            vereniging["relaties"] = new JArray(
                new JObject
                {
                    ["id"] = 1, ["isLid"] = true, ["code"] = "1", ["bedrijfOfParticulier"] = 1, ["bedrijf"] = "Anna de Vries",
                    ["mobielNummer"] = "0611111111", ["email"] = "anna@devries.example", ["iban"] = "NL20INGB0001234567",
                    ["hasSepaMachtiging"] = true, ["sepaMachtigingSoort"] = 1, ["sepaMachtigingId"] = "LID-1"
                },
                new JObject { ["id"] = 2, ["isLid"] = true, ["code"] = "2", ["bedrijfOfParticulier"] = 1, ["bedrijf"] = "Piet Jansen", ["inactief"] = true });
            vereniging["abonnementen"] = new JArray(new JObject { ["id"] = 1, ["relatieId"] = 1, ["incasso"] = true });
        });

        /// <summary>
        /// Loads the backend data, lets change edit it in place, and writes it to one fixed temp
        /// path that every call overwrites; LoggedIn receives the returned path as dataFile.
        /// </summary>
        private static string Data(Action<JObject> change)
        {
            var data = JObject.Parse(File.ReadAllText(AppUnderTest.BackendDataFile));
            change(data);
            var path = Path.Combine(Path.GetTempPath(), "soltalix-relaties-test.json");
            File.WriteAllText(path, data.ToString());
            return path;
        }
    }
}
