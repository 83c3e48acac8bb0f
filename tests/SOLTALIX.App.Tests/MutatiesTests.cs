/*
 * Exercises the mutatie entry screens end to end through the on-screen app. Each test starts
 * logged in on the Mutaties list, with one relatie added to the backend data. It taps through the
 * add forms and reads the rendered screen text to check validation messages, computed btw, totals
 * and the rows that appear in the list. Amounts are typed and asserted in Dutch format, with a
 * comma as the decimal separator.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class MutatiesTests
    {
        [Fact]
        public void Factuur_ontvangen_then_its_betaling_from_the_open_posten()
        {
            using var app = Mutaties();
            app.Tap("(Toevoegen)");
            app.Tap("(Factuur ontvangen)");
            Assert.Contains("== Ontvangen factuur toevoegen ==", app.Screen);
            app.Tap("(Opslaan)");
            Assert.Contains("Relatie * | Dit veld is verplicht.", app.Screen);

            app.Tap("Relatie *");
            app.Tap("Groothandel Jansen");
            app.Type("Factuurnummer", "INK-001");
            app.Tap("Regel toevoegen");
            app.Type("Bedrag (excl) *", "100");
            // Typing 100 excluding btw fills the btw field with 21,00, a 21% rate, so the regel
            // total becomes 121,00.
            Assert.Contains("veld: 21,00", app.Screen);
            app.Tap("Tegenrekening *");
            app.Tap("4000 - Inkoopkosten");
            app.Tap("(Opslaan)");
            Assert.Contains("€ 121,00\nTotaal", app.Screen);
            app.Tap("(Opslaan)");
            app.WaitFor("De mutatie is toegevoegd.");
            Assert.Contains("IF | ", app.Screen);
            Assert.Contains("1600 - Crediteuren | € 121,00 | INK-001 | 1", app.Screen);

            app.Tap("(Toevoegen)");
            app.Tap("(Factuurbetaling verstuurd)");
            app.Tap("Grootboekrekening *");
            app.Tap("1100 - Bank");
            app.Tap("Regel toevoegen");
            // Picking the open post of INK-001 fills its payment amount with the whole open
            // 121,00.
            app.Tap("INK-001 | € 121,00 | Groothandel Jansen");
            Assert.Contains("veld: 121,00", app.Screen);
            app.Tap("Regel toevoegen");
            // Choosing the same open post a second time is refused with a dialog; after OK, Back
            // leaves the picker, so the form keeps one regel.
            app.Tap("INK-001 | € 121,00");
            app.WaitFor("Deze openstaande post is al gekozen.");
            app.Tap("(OK)");
            app.Back();
            // Paying 100 against the 121,00 post leaves 21,00 open, which is the amount the next
            // payment's picker shows for INK-001.
            app.Type("Verstuurd bedrag *", "100");
            app.Tap("(Opslaan)");
            app.WaitFor("De mutatie is toegevoegd.");
            Assert.Contains("1100 - Bank | € 100,00 | 2", app.Screen);

            // This second invoice of 65,40 with no btw is posted straight to the backend rather
            // than through the screens, so the next payment has two open posten to choose from.
            new BackendApi().Post("v4/mutaties", "{\"soort\":1,\"datum\":\"2026-01-05T00:00:00\",\"grootboekRekeningId\":8,\"relatieId\":1,"
                + "\"factuurNummer\":\"INK-002\",\"mutatieRegels\":[{\"tegenRekeningId\":10,\"bedrag\":65.4,\"btw\":0}]}");
            app.Tap("(Toevoegen)");
            app.Tap("(Factuurbetaling verstuurd)");
            app.Tap("Grootboekrekening *");
            app.Tap("1100 - Bank");
            foreach (var factuur in new[] { "INK-001 | € 21,00", "INK-002 | € 65,40" })
            {
                app.Tap("Regel toevoegen");
                app.Tap(factuur);
            }

            // Clearing the amount field labelled INK-002 makes Opslaan show the required message
            // under it; typing 65,40 again then lets it save.
            app.Type("INK-002", string.Empty);
            app.Tap("(Opslaan)");
            Assert.Contains("veld: \nDit veld is verplicht.", app.Screen);
            app.Type("INK-002", "65,40");
            app.Tap("(Opslaan)");
            app.WaitFor("De mutatie is toegevoegd.");
            // The payment covers both open amounts: 21,00 + 65,40 = 86,40.
            Assert.Contains("1100 - Bank | € 86,40 |", app.Screen);
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Geld_ontvangen_needs_a_rekening_and_a_regel_and_regels_can_be_changed_and_removed()
        {
            using var app = Mutaties();
            app.Tap("(Toevoegen)");
            app.Tap("(Geld ontvangen)");
            app.Tap("(Opslaan)");
            Assert.Contains("Grootboekrekening * | Dit veld is verplicht.", app.Screen);
            app.Tap("Grootboekrekening *");
            app.Tap("1000 - Kas");
            app.Tap("(Opslaan)");
            app.WaitFor("Voeg minstens één regel toe.");
            app.Tap("(OK)");

            app.Tap("Regel toevoegen");
            app.Tap("(Opslaan)");
            Assert.Contains("Bedrag (excl) *\n[2] veld: \nDit veld is verplicht.", app.Screen);
            app.Type("Bedrag (excl) *", "50");
            app.Tap("Tegenrekening *");
            app.Tap("8000 - Omzet hoog tarief");
            app.Tap("(Opslaan)");
            // 50 excluding 21% btw gives 50 + 10,50 = 60,50 as the total.
            Assert.Contains("€ 60,50\nTotaal", app.Screen);

            // Tapping the regel row opens it for editing; changing 50 to 60 raises the total to 60
            // × 1,21 = 72,60.
            app.Tap("€ 50,00 | 8000 - Omzet hoog tarief");
            Assert.Contains("== Regel wijzigen ==", app.Screen);
            app.Type("Bedrag (excl) *", "60");
            app.Tap("(Opslaan)");
            Assert.Contains("€ 72,60\nTotaal", app.Screen);
            app.Tap("RemoveMutatieRegelCommand");
            Assert.DoesNotContain("Totaal", app.Screen);

            app.Tap("Regel toevoegen");
            app.Type("Bedrag (excl) *", "10");
            app.Tap("Tegenrekening *");
            app.Tap("8000 - Omzet hoog tarief");
            app.Tap("(Opslaan)");
            app.Tap("(Opslaan)");
            app.WaitFor("De mutatie is toegevoegd.");
            Assert.Contains("GO | ", app.Screen);
            Assert.Contains("1000 - Kas | € 12,10", app.Screen);

            app.Tap("(Toevoegen)");
            app.Tap("(Geld uitgegeven)");
            app.Tap("Regel toevoegen");
            app.Type("Bedrag (excl) *", "500");
            app.Tap("Tegenrekening *");
            app.Tap("4000 - Inkoopkosten");
            app.Tap("(Opslaan)");
            // Switching the entry mode to including btw reads the 500 already typed as a gross
            // amount, so its btw becomes 500 / 1,21 × 0,21 ≈ 86,78.
            app.Tap("Bedragen invoeren *");
            app.Tap("Inclusief btw");
            Assert.Contains("€ 86,78\nBtw hoog 21% inkoop", app.WaitFor("€ 86,78"));

            app.Tap("Regel toevoegen");
            // A second gross 121 with btw 21 matches 121 / 1,21 × 0,21 exactly, so no Afwijkend
            // note appears and the btw total is 86,78 + 21 = 107,78.
            app.Type("Bedrag (incl) *", "121");
            app.Type("Btw *", "21");
            app.Tap("Tegenrekening *");
            app.Tap("4000 - Inkoopkosten");
            app.Tap("(Opslaan)");
            Assert.DoesNotContain("Afwijkend", app.WaitFor("€ 107,78"));
        }

        [Fact]
        public void Memoriaal_as_factuur_needs_its_number_and_the_list_searches_it()
        {
            using var app = Mutaties();
            app.Tap("(Toevoegen)");
            app.Tap("(Memoriaal)");
            app.Tap("Grootboekrekening *");
            app.Tap("1300 - Debiteuren");
            // Marking the memoriaal as a factuur makes Factuurnummer required, which the second
            // Opslaan below shows by refusing to save without it.
            app.Tap("Dit is een factuurVeld");
            app.Tap("Relatie *");
            app.Tap("Groothandel Jansen");
            app.Tap("Regel toevoegen");
            app.Type("Bedrag *", "250");
            app.Tap("Tegenrekening *");
            app.Tap("8000 - Omzet hoog tarief");
            app.Tap("(Opslaan)");
            app.Tap("(Opslaan)");
            Assert.Contains("Factuurnummer *\nDit veld is verplicht.", app.Screen);

            app.Type("Factuurnummer", "MEM-1");
            app.Tap("(Opslaan)");
            app.WaitFor("De mutatie is toegevoegd.");
            Assert.Contains("MEM | ", app.Screen);

            app.Type("Zoeken", "zzz");
            app.WaitFor("Er zijn geen mutaties gevonden.");
            app.Type("Zoeken", "MEM-1");
            app.WaitFor("1300 - Debiteuren | € 250,00 | MEM-1 | 1");
        }

        /// <summary>Logged in on Meer → Mutaties, with the relatie Groothandel Jansen.</summary>
        private static AppUnderTest Mutaties()
        {
            // Loads the shared backend data file, replaces the relaties of the first administratie
            // with Groothandel Jansen under id 1, and writes the result to a fixed temp path that
            // every call overwrites.
            var data = JObject.Parse(File.ReadAllText(AppUnderTest.BackendDataFile));
            data["administraties"][0]["relaties"] = new JArray(new JObject { ["id"] = 1, ["code"] = "1", ["bedrijf"] = "Groothandel Jansen" });
            var path = Path.Combine(Path.GetTempPath(), "soltalix-mutaties-test.json");
            File.WriteAllText(path, data.ToString());

            var app = AppUnderTest.LoggedIn(dataFile: path);
            app.Tap("tab Meer");
            app.Tap("Mutaties");
            Assert.Contains("== Mutaties ==", app.Screen);
            return app;
        }
    }
}
