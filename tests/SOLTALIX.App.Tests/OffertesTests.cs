/*
 * Tests the offertes screens through the app as a user would. Each test writes its own copy of the
 * backend data, holding two relaties and two offertes, to a fresh temp file and starts the app
 * logged in on it. The helpers form a chain: Data or Write produce the file, Offertes opens the
 * list on it, and Details opens offerte 20260001 from that list. Pick, DeleteInForm and WaitGone
 * wrap screen steps that several tests repeat. The checks read the rendered screen text, so labels
 * and amounts must match it exactly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class OffertesTests
    {
        [Fact]
        public void Create_offerte_with_a_regel_shows_its_details_and_list_row()
        {
            using var app = Offertes(Data());

            app.Tap("(Toevoegen)");
            app.WaitFor("== Offerte toevoegen ==");
            Assert.Contains("In behandeling bij *", app.Screen);
            // The number is proposed before saving: with 20260001 and 20260002 in the data, the
            // next one is 20260003.
            Assert.Contains("veld: 20260003", app.Screen);
            app.Tap("Relatie *");
            app.WaitFor("Selecteer relatie");
            app.Type("zoekterm", "bak");
            app.WaitFor("Bakkerij Jansen");
            app.Tap("Bakkerij Jansen");
            app.Type("Kenmerk", "Verjaardag");

            app.Tap("Product of dienst toevoegen");
            app.WaitFor("== Regel toevoegen ==");
            app.Type("Aantal *", "3");
            app.Type("Omschrijving", "Taart");
            app.Type("Prijs per eenheid excl. btw *", "12,5");
            // 12,5 excluding 21% btw is 15,125 including, shown rounded as 15,13; the step waits
            // for the recalculation instead of reading the screen at once.
            Assert.Contains("veld: 15,13", app.WaitFor("veld: 15,13"));
            app.Tap("(Opslaan)");
            // 3 × 12,50 = 37,50 excluding btw, and the offerte total including btw is 37,50 × 1,21
            // = 45,375, shown as 45,38.
            app.WaitFor("3 x | Taart | € 37,50");
            Assert.Contains("€ 45,38", app.Screen);

            app.Tap("(Opslaan)");
            app.WaitFor("== 20260003 ==");
            Assert.Contains("Relatie | Bakkerij Jansen", app.Screen);
            Assert.Contains("€ 45,38", app.Screen);
            app.Tap("(menu) Sluiten");
            Assert.Contains("Bakkerij Jansen | 20260003 | ", app.WaitFor("20260003 |"));
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Search_and_status_filter_narrow_the_list_and_removing_the_chip_widens_it()
        {
            using var app = Offertes(Data());
            Assert.Contains("Slagerij de Boer | 20260002", app.Screen);

            app.Type("Zoeken", "slager");
            // The list refreshes after the typed search, so WaitGone rereads the screen until the
            // other relatie's row has left before the remaining row is checked.
            Assert.Contains("Slagerij de Boer", WaitGone(app, "Bakkerij Jansen"));
            app.Type("Zoeken", string.Empty);
            app.WaitFor("Bakkerij Jansen");

            app.Tap("(menu) Filter");
            app.WaitFor("== Filter ==");
            Pick(app, "Status", "Verstuurd");
            app.Tap("(Toepassen)");
            // A chip with a FilterVerwijderen control appears once a filter is applied; tapping it
            // later drops the status filter and brings 20260001 back.
            app.WaitFor("FilterVerwijderen");
            Assert.Contains("Slagerij de Boer | 20260002", WaitGone(app, "Bakkerij Jansen"));

            app.Tap("FilterVerwijderen");
            Assert.Contains("Bakkerij Jansen | 20260001", app.WaitFor("Bakkerij Jansen"));
        }

        [Fact]
        public void Edit_offerte_and_its_regels()
        {
            using var app = Details(Data());

            app.Tap("(menu) Wijzigen");
            app.WaitFor("== Offerte wijzigen ==");
            app.Type("Kenmerk", "Bruiloft Jansen");
            app.Tap("(Opslaan)");
            app.WaitFor("== 20260001 ==");
            app.Tap("Basisgegevens");
            app.WaitFor("Bruiloft Jansen");

            app.Tap("2 x | Bruidstaart");
            app.WaitFor("== Regel wijzigen ==");
            app.Type("Aantal *", "3");
            app.Tap("(Opslaan)");
            // Raising the Bruidstaart regel from 2 to 3 at 50 each gives 150,00 excluding btw.
            app.WaitFor("3 x | Bruidstaart | € 150,00");

            DeleteInForm(app, "1 x | Bezorging", "deze regel");
            app.WaitFor("== 20260001 ==");
            // With Bezorging deleted, only the 150,00 regel is left, so the including total
            // becomes 150 × 1,21 = 181,50; waiting for that amount ensures the recalculated
            // details are shown.
            Assert.DoesNotContain("Bezorging", app.WaitFor("€ 181,50"));
            Assert.Contains("€ 150,00", app.Screen);
            app.Back();
            Assert.Contains("€ 150,00 | € 181,50", app.WaitFor("20260001 |"));
        }

        [Fact]
        public void Voortgang_is_added_edited_only_with_an_onderwerp_and_deleted()
        {
            using var app = Details(Data());

            app.Tap("Voortgang toevoegen");
            app.WaitFor("== Voortgang toevoegen ==");
            Pick(app, "Soort *", "Telefoongesprek");
            app.Type("Onderwerp", "Klant gebeld");
            app.Tap("Omschrijving");
            // Tapping Omschrijving opens a separate text editor whose field is labelled web:, and
            // Gereed returns from it to the voortgang form.
            app.WaitFor("web: ");
            app.Type("web: ", "Wil een proefstuk");
            app.Tap("(menu) Gereed");
            app.WaitFor("== Voortgang toevoegen ==");
            app.Tap("(Opslaan)");
            Assert.Contains("De voortgang is toegevoegd.", app.WaitFor("De voortgang is toegevoegd."));

            app.Tap("Voortgang");
            Assert.Contains("Telefoongesprek | Klant gebeld | Wil een proefstuk", app.WaitFor("Wil een proefstuk"));
            app.Tap("Klant gebeld");
            app.WaitFor("== Voortgang wijzigen ==");
            // An emptied Onderwerp blocks the save with the required message, and the form stays
            // open until a new subject is typed.
            app.Type("Onderwerp", string.Empty);
            app.Tap("(Opslaan)");
            Assert.Contains("Dit veld is verplicht.", app.Screen);
            app.Type("Onderwerp", "Klant teruggebeld");
            app.Tap("(Opslaan)");
            app.WaitFor("De voortgang is gewijzigd.");
            Assert.Contains("Telefoongesprek | Klant teruggebeld", app.Screen);

            DeleteInForm(app, "Klant teruggebeld", "deze voortgang");
            Assert.DoesNotContain("Klant teruggebeld", app.WaitFor("De voortgang is verwijderd."));
        }

        [Fact]
        public void Afspraak_is_added_edited_and_deleted()
        {
            using var app = Details(Data());

            app.Tap("Afspraak toevoegen");
            app.WaitFor("== Afspraak toevoegen ==");
            Pick(app, "Medewerker *", "Demo Gebruiker");
            app.Type("Onderwerp", "Proeverij");
            app.Tap("(Opslaan)");
            app.WaitFor("De afspraak is toegevoegd.");

            app.Tap("Agenda");
            app.Tap("Proeverij");
            app.WaitFor("== Afspraak wijzigen ==");
            app.Type("Onderwerp", "Proeverij met bruidspaar");
            app.Tap("(Opslaan)");
            app.WaitFor("De afspraak is gewijzigd.");
            Assert.Contains("Demo Gebruiker | Proeverij met bruidspaar", app.Screen);

            DeleteInForm(app, "Proeverij met bruidspaar", "deze afspraak");
            Assert.DoesNotContain("Proeverij", app.WaitFor("De afspraak is verwijderd."));
        }

        [Fact]
        public void Delete_offerte_asks_first_and_a_cancel_keeps_it()
        {
            using var app = Details(Data());

            app.Tap("(menu) Meer");
            app.Tap("(Verwijderen)");
            app.WaitFor("Weet je zeker dat je deze offerte wilt verwijderen?");
            // Cancelling the confirmation leaves the details of 20260001 open; only the second
            // attempt, confirmed with OK, removes the offerte and returns to the list.
            app.Tap("(Annuleren)");
            Assert.Contains("== 20260001 ==", app.WaitFor("== 20260001 =="));

            app.Tap("(menu) Meer");
            app.Tap("(Verwijderen)");
            app.WaitFor("Weet je zeker dat je deze offerte wilt verwijderen?");
            app.Tap("(OK)");
            app.WaitFor("De offerte is verwijderd.");
            Assert.Contains("== Offertes ==", app.Screen);
            Assert.DoesNotContain("20260001", app.Screen);
        }

        [Fact]
        public void Email_offerte_needs_an_onderwerp_then_sends_and_logs_it_as_voortgang()
        {
            using var app = Details(Data());

            app.Tap("(menu) Meer");
            app.Tap("(Offerte mailen)");
            app.WaitFor("== Offerte mailen ==");
            Pick(app, "E-mailsjabloon", "Standaard offertemail");
            app.WaitFor("Offerte 20260001 van Demo Handel B.V.");
            // Choosing the template fills the subject with the offerte number and company name,
            // and the recipient comes from the email of Bakkerij Jansen in the test data.
            Assert.Contains("veld: info@jansen.example", app.Screen);

            app.Type("Onderwerp", string.Empty);
            app.Tap("(E-mail versturen)");
            Assert.Contains("Dit veld is verplicht.", app.Screen);
            app.Type("Onderwerp", "Uw offerte 20260001");
            app.Tap("(E-mail versturen)");

            app.WaitFor("De offerte is gemaild.");
            // The recipient and subject are checked in the backend's output, and the send also
            // adds an E-mail entry under Voortgang.
            Assert.Contains("Mail to info@jansen.example: Uw offerte 20260001", app.BackendOutput);
            app.Tap("Voortgang");
            Assert.Contains("E-mail | Uw offerte 20260001", app.WaitFor("Uw offerte 20260001"));
        }

        [Fact]
        public void Without_edit_rights_the_details_offer_only_the_pdf()
        {
            var data = JObject.Parse(File.ReadAllText(Data()));
            // Takes away create, update and delete on the permission entry with key 12 of the
            // first user, then writes the changed data to its own file before the app starts.
            var permissie = data["users"][0]["permissies"].First(p => (int)p["permissionKey"] == 12);
            permissie["create"] = permissie["update"] = permissie["delete"] = false;
            using var app = Details(Write(data));

            Assert.Contains("(menu) Download", app.Screen);
            Assert.DoesNotContain("(menu) Wijzigen", app.Screen);
            Assert.DoesNotContain("(menu) Meer", app.Screen);
            Assert.DoesNotContain("Voortgang toevoegen", app.Screen);
            Assert.DoesNotContain("Product of dienst toevoegen", app.Screen);

            app.Tap("(menu) Download");
            Assert.Contains("== 20260001 ==", app.WaitFor("(menu) Delen"));
            Assert.Contains("1 / 1", app.Screen);
        }

        /// <summary>Opens the picker of the field under label and picks item.</summary>
        private static void Pick(AppUnderTest app, string label, string item)
        {
            var lines = app.Screen.Split('\n').ToList();
            // Starts at the first line containing the label and takes the first line from there
            // that begins with a [n] veld: marker; n is the index tapped below. If no line holds
            // the label, FindIndex gives -1 and Skip(-1) skips nothing, so the search starts at
            // the top; First throws if no field line follows.
            var field = lines.Skip(lines.FindIndex(l => l.Contains(label))).First(l => Regex.IsMatch(l, @"^\[\d+\] veld:"));
            app.Phone.Tap(int.Parse(Regex.Match(field, @"^\[(\d+)\]").Groups[1].Value));
            app.WaitFor("== Selecteer ");
            app.Tap(item);
        }

        /// <summary>Opens the row's form, taps Verwijderen and confirms ("Weet je zeker dat je {what} wilt verwijderen?").</summary>
        private static void DeleteInForm(AppUnderTest app, string row, string what)
        {
            app.Tap(row);
            // Every edit form's title ends in wijzigen ==, so this one wait serves regels,
            // voortgang and afspraken alike.
            app.WaitFor(" wijzigen ==");
            app.Tap("(menu) Verwijderen");
            app.WaitFor($"Weet je zeker dat je {what} wilt verwijderen?");
            app.Tap("(OK)");
        }

        /// <summary>Reads the screen again until text is gone from it (10 s at most).</summary>
        private static string WaitGone(AppUnderTest app, string text)
        {
            // Stops after ten passes or as soon as the text is gone, whichever comes first, and
            // returns the screen either way, so the caller checks the result itself.
            for (var i = 0; i < 10 && app.Screen.Contains(text); i++)
            {
                // The WaitFor call with a limit of 1 serves only as a pause between reads; its
                // result is ignored.
                app.WaitFor("\u0001", 1);
            }

            return app.Screen;
        }

        /// <summary>Logged in with dataFile, on Meer → Offertes.</summary>
        private static AppUnderTest Offertes(string dataFile)
        {
            var app = AppUnderTest.LoggedIn(dataFile: dataFile);
            app.Tap("tab Meer");
            app.Tap("Offertes");
            // Waiting for the row of 20260001 ensures the list has loaded before a test acts, so
            // any data file passed here must contain that offerte.
            app.WaitFor("20260001 |");
            return app;
        }

        /// <summary>On the details of offerte 20260001.</summary>
        private static AppUnderTest Details(string dataFile)
        {
            var app = Offertes(dataFile);
            app.Tap("20260001 |");
            app.WaitFor("Basisgegevens");
            return app;
        }

        /// <summary>
        /// The backend's data with two relaties and two offertes in Demo Handel B.V.: 20260001
        /// (Bakkerij Jansen, Concept, regels 2 x Bruidstaart à 50 and 1 x Bezorging à 10) and
        /// 20260002 (Slagerij de Boer, Verstuurd, no regels).
        /// </summary>
        private static string Data()
        {
            // Starts from the shared backend data file and edits only the first administratie,
            // leaving users and permissions as they are.
            var data = JObject.Parse(File.ReadAllText(AppUnderTest.BackendDataFile));
            var administratie = (JObject)data["administraties"][0];
            administratie["relaties"] = new JArray(
                new JObject { ["id"] = 1, ["code"] = "1", ["bedrijf"] = "Bakkerij Jansen", ["email"] = "info@jansen.example" },
                new JObject { ["id"] = 2, ["code"] = "2", ["bedrijf"] = "Slagerij de Boer" });
            // Builds a regel of offerte 1 with totals computed here: excluding is aantal × prijs
            // and including adds 21%, so 2 × 50 gives 100 and 121.
            JObject Regel(int id, double aantal, string omschrijving, double prijs) => new JObject
            {
                ["id"] = id, ["offerteId"] = 1, ["volgorde"] = id.ToString(), ["aantal"] = aantal, ["omschrijving"] = omschrijving,
                ["btwCode"] = "HOOG_VERK", ["tegenrekeningId"] = 14, ["prijsPerEenheidExclusief"] = prijs,
                ["regelTotaalExclusief"] = aantal * prijs, ["regelTotaalInclusief"] = aantal * prijs * 1.21
            };
            // offerteNummer is 2026000 followed by the id, which yields 20260001 and 20260002 for
            // the single-digit ids used here; every offerte starts with no regels and is handled
            // by user 1.
            JObject Offerte(int id, int relatieId, string relatie, int statusId, string status) => new JObject
            {
                ["id"] = id, ["offerteNummer"] = $"2026000{id}", ["relatieId"] = relatieId, ["relatieNaam"] = relatie,
                ["statusId"] = statusId, ["statusDisplayName"] = status, ["behandelGebruikerId"] = 1, ["behandelGebruikerNaam"] = "Demo Gebruiker",
                ["sjabloonId"] = 1, ["datum"] = new DateTime(2026, 3, id), ["vervaldatum"] = new DateTime(2026, 4, id), ["offerteRegels"] = new JArray()
            };
            var eerste = Offerte(1, 1, "Bakkerij Jansen", 1, "Concept");
            eerste["offerteRegels"] = new JArray(Regel(1, 2, "Bruidstaart", 50), Regel(2, 1, "Bezorging", 10));
            // The stored totals match the two regels: 2 × 50 + 1 × 10 = 110 excluding, and 110 ×
            // 1,21 = 133,1 including.
            eerste["bedragExclusief"] = 110.0;
            eerste["bedragInclusief"] = 133.1;
            administratie["offertes"] = new JArray(eerste, Offerte(2, 2, "Slagerij de Boer", 2, "Verstuurd"));
            return Write(data);
        }

        private static string Write(JObject data)
        {
            // A new GUID in the name gives each call its own file, so tests that edit the data
            // never share one.
            var path = Path.Combine(Path.GetTempPath(), $"soltalix-offertes-{Guid.NewGuid():N}.json");
            File.WriteAllText(path, data.ToString());
            return path;
        }
    }
}
