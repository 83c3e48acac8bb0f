/*
 * Exercises the app's uren screens and timer through AppUnderTest, reading the rendered Screen
 * after each action. Data builds the backend file. It always seeds one relatie, and when withUren
 * is set it also adds a project, an activiteit and two uren records made by Uur. Everything is
 * written to a fixed temp file that is passed to LoggedIn as dataFile. List rows are checked as
 * fields joined by " | " with amounts shown to two decimals, and details are checked as a label
 * and its value on consecutive lines.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class UrenTests
    {
        [Fact]
        public void Create_uur_with_a_new_project_and_activiteit_from_the_pickers()
        {
            // Without uren there is no project or activiteit, so both are created from inside the
            // pickers.
            using var app = AppUnderTest.LoggedIn(dataFile: Data(withUren: false));
            app.Tap("tab Uren");
            Assert.Contains("Er zijn geen uren gevonden.", app.Screen);
            app.Tap("(Toevoegen)");
            Assert.Contains("== Uren toevoegen ==", app.Screen);

            app.Tap("Project *");
            app.Tap("(Toevoegen)");
            Assert.Contains("== Project ==", app.Screen);
            // Saving the empty project form must fail on the required relatie, and the only
            // relatie to pick is the one Data seeds.
            app.Tap("(Opslaan)");
            Assert.Contains("Relatie * | Dit veld is verplicht.", app.Screen);
            app.Tap("Relatie *");
            app.Tap("Fietsenmakerij Het Wiel");
            app.Type("Naam", "Onderhoud");
            // After the user is narrowed from all users to Demo Gebruiker, a notice appears and
            // must be closed with OK before the project is saved.
            app.Tap("Alle gebruikersVeld");
            app.Tap("Demo Gebruiker");
            app.WaitFor("Demo Gebruiker is de gekozen gebruiker en blijft geselecteerd.");
            app.Tap("(OK)");
            app.Tap("(Opslaan)");
            Assert.Contains("veld: Onderhoud", app.Screen);

            app.Tap("Activiteit *");
            app.Tap("(Toevoegen)");
            app.Type("Naam", "Reparatie");
            // Once the activiteit is facturabel, saving requires an uurtarief or kilometertarief,
            // so 55 is entered together with a btw-code and a tegenrekening.
            app.Tap("FacturabelVeld");
            app.Tap("(Opslaan)");
            Assert.Contains("Vul een uurtarief of kilometertarief in.", app.Screen);
            app.Type("Uurtarief", "55");
            app.Tap("Btw-code *");
            app.Tap("Btw hoog 21%");
            app.Tap("Tegenrekening *");
            app.Tap("8000 - Omzet hoog tarief");
            app.Tap("(Opslaan)");
            Assert.Contains("veld: Reparatie", app.Screen);

            app.Tap("(Opslaan)");
            // The uur itself needs hours or kilometers; "2,5" uses the decimal comma, and the list
            // shows it as "2,50 uur".
            Assert.Contains("Vul uren of kilometers in.", app.Screen);
            app.Type("Aantal uren", "2,5");
            app.Type("Opmerkingen", "Remmen afgesteld");
            app.Tap("(Opslaan)");
            app.WaitFor("De uren zijn toegevoegd.");
            Assert.Contains("Onderhoud | Reparatie | Remmen afgesteld | 2,50 uur", app.Screen);
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Uur_details_edit_and_delete_after_a_cancelled_confirm()
        {
            using var app = AppUnderTest.LoggedIn(dataFile: Data(withUren: true));
            app.Tap("tab Uren");
            app.Tap("Onderhoud | Reparatie | 3,00 uur");
            // Details show the number without trailing zeros, "3" and later "4,5", unlike the
            // list's "3,00".
            Assert.Contains("Aantal uren\n3", app.Screen);

            app.Tap("(menu) Wijzigen");
            app.WaitFor("== Uren wijzigen ==");
            app.Type("Aantal uren", "4,5");
            app.Tap("(Opslaan)");
            app.WaitFor("Aantal uren\n4,5");

            app.Tap("(menu) Verwijderen");
            app.WaitFor("Weet je zeker dat je deze registratie wilt verwijderen?");
            app.Tap("(Annuleren)");
            Assert.Contains("Aantal uren\n4,5", app.Screen);
            app.WaitFor("(menu) Verwijderen\n");
            app.Tap("(menu) Verwijderen");
            app.WaitFor("wilt verwijderen?");
            app.Tap("(OK)");
            app.WaitFor("De registratie is verwijderd.");
            // Deleting the hours record leaves only the kilometer record, shown as "120,00 km".
            Assert.DoesNotContain("4,50 uur", app.Screen);
            Assert.Contains("120,00 km", app.Screen);
        }

        [Fact]
        public void Filter_on_uren_shows_totals_and_chips_that_remove_the_filter()
        {
            using var app = AppUnderTest.LoggedIn(dataFile: Data(withUren: true));
            app.Tap("tab Uren");
            // The total row appears only while a filter is active.
            Assert.DoesNotContain("Totaal uren", app.Screen);

            app.Tap("(menu) Filter");
            app.WaitFor("== Filter ==");
            // Filtering on Uren hides the kilometer record, and the total is 3,00 from the single
            // seeded hours record.
            app.Tap("Uren");
            app.Tap("(Toepassen)");
            Assert.Contains("Onderhoud | Reparatie | 3,00 uur", app.Screen);
            Assert.DoesNotContain("120,00 km", app.Screen);
            Assert.Contains("Totaal uren\n3,00", app.Screen);

            // Removing the filter through its chip restores both records and drops the total.
            app.Tap("FilterVerwijderen");
            Assert.Contains("120,00 km", app.WaitFor("120,00 km"));
            Assert.DoesNotContain("Totaal uren", app.Screen);
        }

        [Fact]
        public void Timer_registreren_opens_the_uur_form_and_saving_resets_the_timer()
        {
            using var app = AppUnderTest.LoggedIn(dataFile: Data(withUren: true));
            // The timer is started from the screen shown after login, and after Registreer the uur
            // form opens with project Onderhoud already filled.
            app.Tap("(Start)");
            app.WaitFor("(Registreer)");
            app.Tap("(Registreer)");
            app.WaitFor("== Uren toevoegen ==");
            Assert.Contains("veld: Onderhoud", app.Screen);
            app.Type("Aantal uren", "1");
            app.Tap("(Opslaan)");
            app.WaitFor("De uren zijn toegevoegd.");
            // Saving resets the timer to 00:00:00 and brings back Start.
            Assert.Contains("00:00:00", app.Screen);
            Assert.Contains("(Start)", app.Screen);
        }

        /// <summary>A relatie, and with uren a project, an activiteit and two uren (hours and kilometers).</summary>
        private static string Data(bool withUren)
        {
            var data = JObject.Parse(File.ReadAllText(AppUnderTest.BackendDataFile));
            var administratie = data["administraties"][0];
            administratie["relaties"] = new JArray(new JObject { ["id"] = 1, ["code"] = "1", ["bedrijf"] = "Fietsenmakerij Het Wiel" });
            if (withUren)
            {
                // A project is stored wrapped together with its userIds; it belongs to relatie 1
                // and is linked to user 1.
                administratie["projecten"] = new JArray(new JObject
                {
                    ["project"] = new JObject { ["id"] = 1, ["naam"] = "Onderhoud", ["relatieId"] = 1, ["actief"] = true },
                    ["userIds"] = new JArray(1)
                });
                administratie["activiteiten"] = new JArray(new JObject { ["id"] = 1, ["naam"] = "Reparatie", ["actief"] = true });
                // Uur(1, 3, null) is 3 hours dated yesterday, and Uur(2, null, 120) is 120 km
                // dated two days back.
                administratie["uren"] = new JArray(Uur(1, 3, null), Uur(2, null, 120));
            }

            var path = Path.Combine(Path.GetTempPath(), "soltalix-uren-test.json");
            File.WriteAllText(path, data.ToString());
            return path;
        }

        /// <summary>
        /// Dates are relative to today, so id 1 falls one day back and id 2 two days back, and no
        /// record depends on a fixed calendar date; a null uren or kilometers is written as a JSON
        /// null.
        /// </summary>
        private static JObject Uur(int id, double? uren, double? kilometers) => new JObject
        {
            ["id"] = id, ["datum"] = DateTime.Today.AddDays(-id), ["invoerDatum"] = DateTime.Today.AddDays(-id),
            ["medewerkerId"] = 1, ["medewerker"] = "Demo Gebruiker", ["projectId"] = 1, ["project"] = "Onderhoud",
            ["activiteitId"] = 1, ["activiteit"] = "Reparatie", ["aantalUren"] = uren, ["aantalKilometers"] = kilometers
        };
    }
}
