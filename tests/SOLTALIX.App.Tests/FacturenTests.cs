/*
 * Exercises the invoice (facturen) screens end to end through AppUnderTest, driving it by tapping
 * and typing labelled elements and checking the rendered Screen text, the phone's error list and
 * the backend's output. Most tests start logged in with a backend data file built by Data. Data
 * copies the backend's data, seeds the first administratie with one relatie, one artikel and a
 * chosen number of numbered facturen, and can mark one factuur as processed or take away create,
 * update and delete rights. Rows counts list lines by their bracketed index and 2026 number.
 * Expected amounts and dates follow from the seeding rule: factuur n costs n × € 10,00 excl. btw
 * and n × € 12,10 incl. btw.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class FacturenTests
    {
        [Fact]
        public void List_loads_more_and_search_shows_the_match_or_the_empty_text()
        {
            // With 75 seeded facturen the list opens with only 71 rows, and LoadMore brings in the
            // remaining four.
            using var app = AppUnderTest.LoggedIn(dataFile: Data(75));
            app.Tap("tab Facturen");
            Assert.Equal(71, Rows(app));
            // The first row is 20260075, so the list is sorted newest first: 75 × € 10,00 = €
            // 750,00, 75 × € 12,10 = € 907,50, and 1 January plus 75 days is 17 March.
            Assert.EndsWith("] 20260075 | Bakkerij Jansen | 17-03-2026 | € 750,00 | € 907,50 (incl btw)", Regex.Match(app.Screen, @"^\[\d+\] 2026.*$", RegexOptions.Multiline).Value);

            // After loading more, the oldest factuur, 20260001, is present and the LoadMore
            // element is no longer shown.
            app.Tap("LoadMore");
            Assert.Equal(75, Rows(app));
            Assert.Contains("20260001 | Bakkerij Jansen", app.Screen);
            Assert.DoesNotContain("LoadMore", app.Screen);

            // A search text matching no number or name replaces the rows with the empty-list
            // message; WaitFor lets the search result appear before the rows are counted.
            app.Type("Zoeken", "zzz");
            app.WaitFor("Er zijn geen facturen gevonden.");
            Assert.Equal(0, Rows(app));

            // Searching for a full factuur number narrows the list to that one row, and the whole
            // run must leave no errors on the phone.
            app.Type("Zoeken", "20260003");
            app.WaitFor("20260003 |");
            Assert.Equal(1, Rows(app));
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Filter_on_bedrag_shows_chips_and_a_filter_emptied_again_is_cleared()
        {
            using var app = AppUnderTest.LoggedIn(dataFile: Data(75));
            app.Tap("tab Facturen");
            app.Tap("(menu) Filter");
            app.Type("Bedrag van", "500");
            app.Type("Bedrag tot", "600");
            app.Tap("(Toepassen)");

            // Incl. btw 12,10 × n: n = 42 … 49 lie between 500 and 600.
            Assert.Equal(8, Rows(app));
            // 20260049, at 49 × € 12,10 = € 592,90, is the highest factuur inside the range, and
            // each active bound is shown as its own chip.
            Assert.Contains("20260049 |", app.Screen);
            Assert.Contains("Bedrag van: 500", app.Screen);
            Assert.Contains("Bedrag tot: 600", app.Screen);

            // Removing the chip drops the lower bound only, so the upper bound of 600 still holds
            // and keeps facturen 1 to 49 (50 × 12,10 = 605,00 is already too high).
            app.Tap("FilterVerwijderen");
            Assert.Equal(49, Rows(app));
            Assert.DoesNotContain("Bedrag van: 500", app.Screen);

            // Emptying the last remaining bound clears the filter altogether: the list falls back
            // to its first 71 rows and no chip is left to remove.
            app.Tap("(menu) Filter");
            app.Type("Bedrag tot", string.Empty);
            app.Tap("(Toepassen)");
            Assert.Equal(71, Rows(app));
            Assert.DoesNotContain("FilterVerwijderen", app.Screen);
        }

        [Fact]
        public void Details_offer_only_download_without_edit_rights_and_the_pdf_prints()
        {
            // With create, update and delete switched off in the seeded permissions, the list has
            // no add action and the details offer Download but neither Wijzigen nor Meer.
            using var app = AppUnderTest.LoggedIn(dataFile: Data(2, facturenViewOnly: true));
            app.Tap("tab Facturen");
            Assert.DoesNotContain("(Toevoegen)", app.Screen);

            app.Tap("20260002 |");
            Assert.Contains("== 20260002 ==", app.Screen);
            // Factuur 2 has one regel of 2 × € 10,00 = € 20,00.
            Assert.Contains("1 x | Regel 2 | € 20,00", app.Screen);
            Assert.Contains("(menu) Download", app.Screen);
            Assert.DoesNotContain("(menu) Wijzigen", app.Screen);
            Assert.DoesNotContain("(menu) Meer", app.Screen);

            // Download opens a one-page PDF view with share and print actions; printing writes the
            // PDF into a print folder under the phone's data directory, named after the factuur
            // number.
            app.Tap("(menu) Download");
            app.WaitFor("(menu) Delen");
            Assert.Contains("1 / 1", app.Screen);
            app.Tap("(menu) Print");
            Assert.Contains("Afgedrukt: 20260002", app.Screen);
            Assert.True(File.Exists(Path.Combine(app.Phone.DataDir, "print", "20260002.pdf")));
        }

        [Fact]
        public void Create_factuur_for_a_new_relatie_with_the_backends_totals_then_show_it()
        {
            // Without a data file the backend's own data is used; the relatie is created from
            // within the relatie picker, and the new factuur gets number 20260001.
            using var app = AppUnderTest.LoggedIn();
            app.Tap("tab Facturen");
            app.Tap("(Toevoegen)");
            app.Tap("Relatie *");
            app.Tap("(Toevoegen)");
            app.Type("Bedrijf", "Bakkerij Jansen");
            // Saving the new relatie returns to the factuur form with that relatie filled in.
            app.Tap("(Opslaan)");
            Assert.Contains("== Factuur toevoegen ==", app.Screen);
            Assert.Contains("veld: Bakkerij Jansen", app.Screen);

            app.Tap("Product of dienst toevoegen");
            app.Type("Omschrijving", "Broodjes");
            // The inclusive price follows from the exclusive one at 21%: 100 gives 121,00.
            app.Type("Prijs per eenheid excl. btw *", "100");
            Assert.Contains("veld: 121,00", app.Screen);
            // A 10% discount gives a regel of € 90,00, btw of € 18,90 (21% of 90) and a total of €
            // 108,90.
            app.Type("Korting", "10");
            app.Tap("(Opslaan)");
            Assert.Contains("1 x | Broodjes (-10%) | € 90,00", app.Screen);
            Assert.Contains("€ 18,90", app.Screen);
            Assert.Contains("€ 108,90", app.Screen);

            // Saving shows a confirmation and a list row dated today; Bekijken then opens the
            // saved factuur with its regel.
            app.Tap("(Opslaan)");
            Assert.Contains("-- De factuur is toegevoegd.", app.Screen);
            Assert.Contains("20260001 | Bakkerij Jansen | " + DateTime.Today.ToString("dd-MM-yyyy") + " | € 90,00 | € 108,90 (incl btw)", app.Screen);
            app.Tap("(Bekijken)");
            Assert.Contains("== 20260001 ==", app.Screen);
            Assert.Contains("1 x | Broodjes (-10%) | € 90,00", app.Screen);
        }

        [Fact]
        public void Create_factuur_wants_a_relatie_and_regels_a_valid_iban_and_a_free_nummer()
        {
            using var app = AppUnderTest.LoggedIn(dataFile: Data(1));
            app.Tap("tab Facturen");
            app.Tap("(Toevoegen)");
            // Saving an empty form first fails on the required relatie; once that is set, it fails
            // on the rule that at least one regel exists, shown in a dialog closed with OK.
            app.Tap("(Opslaan)");
            Assert.Contains("Dit veld is verplicht.", app.Screen);

            app.Tap("Relatie *");
            app.Tap("Bakkerij Jansen");
            app.Tap("(Opslaan)");
            Assert.Contains("Voeg minstens één product of dienst toe.", app.Screen);
            app.Tap("(OK)");

            // Picking a standard invoice template fills in its regel.
            app.Tap("Standaardfactuur");
            app.Tap("Maandelijks onderhoud");
            Assert.Contains("1 x | Onderhoudscontract per maand | € 150,00", app.Screen);
            // With direct debit switched on, an IBAN with check digits 00 is refused, as such
            // digits never pass the ISO 13616 mod-97 check; tapping IncasserenVeld again leaves
            // the next save to fail on the number instead.
            app.Tap("IncasserenVeld");
            app.Type("IBAN", "NL00BANK0123456789");
            app.Tap("(Opslaan)");
            Assert.Contains("Het IBAN-nummer is ongeldig.", app.Screen);
            app.Tap("IncasserenVeld");

            // After the element shown as [uit] is tapped, a Factuurnummer can be typed. 20260001
            // already belongs to the seeded factuur, so saving is refused and the form stays open.
            app.Tap("[uit]");
            app.Type("Factuurnummer", "20260001");
            app.Tap("(Opslaan)");
            Assert.Contains("Dit factuurnummer is al in gebruik.", app.Screen);
            Assert.Contains("== Factuur toevoegen ==", app.Screen);
        }

        [Fact]
        public void Regel_from_a_standaard_product_with_korting_and_kostenplaats_is_changed_then_deleted()
        {
            // Data(0) seeds no facturen but still the Croissant artikel, priced 10,00 excl. and
            // 12,10 incl. btw.
            using var app = AppUnderTest.LoggedIn(dataFile: Data(0));
            app.Tap("tab Facturen");
            app.Tap("(Toevoegen)");
            app.Tap("Product of dienst toevoegen");
            app.Tap("Standaardproduct");
            app.Tap("Croissant");
            Assert.Contains("veld: CR01", app.Screen);
            Assert.Contains("veld: 10,00", app.Screen);
            Assert.Contains("veld: 12,10", app.Screen);
            // On an invoice exclusive of btw, another btw code keeps the exclusive price.
            app.Tap("Btw-percentage *");
            // At 9% the same 10,00 exclusive gives 10,90 inclusive.
            app.Tap("Btw laag 9%");
            Assert.Contains("veld: 10,00", app.Screen);
            Assert.Contains("veld: 10,90", app.Screen);
            // 3 × € 10,00 less 10% is € 27,00.
            app.Type("Aantal", "3");
            app.Type("Korting", "10");
            app.Tap("Kostenplaats");
            app.Tap("Verkoop");
            app.Tap("(Opslaan)");
            Assert.Contains("3 x | Croissant (-10%) | € 27,00", app.Screen);

            // Tapping the regel opens it for editing with its kostenplaats kept; 5 × € 10,00 less
            // 10% is € 45,00.
            app.Tap("3 x | Croissant");
            Assert.Contains("== Regel wijzigen ==", app.Screen);
            Assert.Contains("veld: Verkoop", app.Screen);
            app.Type("Aantal", "5");
            app.Tap("(Opslaan)");
            Assert.Contains("5 x | Croissant (-10%) | € 45,00", app.Screen);

            app.Tap("5 x | Croissant");
            // Deleting a regel asks for confirmation: Annuleren leaves the regel form open, while
            // OK removes the regel and returns to the factuur form.
            app.Tap("(menu) Verwijderen");
            Assert.Contains("Weet je zeker dat je deze regel wilt verwijderen?", app.Screen);
            app.Tap("(Annuleren)");
            Assert.Contains("== Regel wijzigen ==", app.Screen);
            app.Tap("(menu) Verwijderen");
            app.Tap("(OK)");
            Assert.Contains("== Factuur toevoegen ==", app.Screen);
            Assert.DoesNotContain("Croissant", app.Screen);
        }

        [Fact]
        public void Edit_changes_a_regel_and_duplicate_makes_a_new_factuur_of_today()
        {
            // Factuur 2 of three starts with one regel of € 20,00; doubling the quantity gives €
            // 40,00, and the kenmerk is saved in the same edit.
            using var app = AppUnderTest.LoggedIn(dataFile: Data(3));
            app.Tap("tab Facturen");
            app.Tap("20260002 |");
            app.Tap("(menu) Wijzigen");
            app.WaitFor("== Factuur wijzigen ==");
            app.Tap("1 x | Regel 2");
            app.Type("Aantal", "2");
            app.Tap("(Opslaan)");
            app.Type("Kenmerk", "PO-77");
            app.Tap("(Opslaan)");
            Assert.Contains("== 20260002 ==", app.Screen);
            Assert.Contains("PO-77", app.Screen);
            Assert.Contains("2 x | Regel 2 | € 40,00", app.Screen);

            // Duplicating proposes the next number after the highest seeded one, 20260004, dated
            // today, and copies the edited regel.
            app.Tap("(menu) Meer");
            app.Tap("(Dupliceren)");
            app.WaitFor("== Factuur dupliceren ==");
            Assert.Contains("veld: 20260004", app.Screen);
            Assert.Contains("veld: " + DateTime.Today.ToString("dd-MM-yyyy"), app.Screen);
            app.Tap("(Opslaan)");
            Assert.Contains("== 20260004 ==", app.Screen);
            Assert.Contains("2 x | Regel 2 | € 40,00", app.Screen);
            // Back in the list both the copy and the edited original appear, the original still
            // dated 3 January (1 January + 2 days) with its new amount.
            app.Back();
            Assert.Contains("20260004 | Bakkerij Jansen", app.Screen);
            Assert.Contains("20260002 | Bakkerij Jansen | 03-01-2026 | € 40,00", app.Screen);
        }

        [Fact]
        public void Delete_asks_first_and_a_processed_factuur_is_refused()
        {
            // verwerkt: 3 gives only factuur 3 a mutatieNummer, and that factuur is the one whose
            // delete is refused below.
            using var app = AppUnderTest.LoggedIn(dataFile: Data(3, verwerkt: 3));
            app.Tap("tab Facturen");
            app.Tap("20260002 |");
            app.Tap("(menu) Meer");
            // Annuleren on the confirmation keeps the details open; confirming with OK deletes
            // factuur 2 and returns to the list without it.
            app.Tap("(Verwijderen)");
            app.WaitFor("Weet je zeker dat je deze factuur wilt verwijderen?");
            app.Tap("(Annuleren)");
            Assert.Contains("== 20260002 ==", app.Screen);

            app.Tap("(menu) Meer");
            app.Tap("(Verwijderen)");
            app.WaitFor("Weet je zeker dat je deze factuur wilt verwijderen?");
            app.Tap("(OK)");
            Assert.Contains("== Facturen ==", app.Screen);
            Assert.DoesNotContain("20260002 |", app.Screen);

            // Factuur 3 passes the same confirmation, but the delete is then refused with a
            // message.
            app.Tap("20260003 |");
            app.Tap("(menu) Meer");
            app.Tap("(Verwijderen)");
            app.WaitFor("Weet je zeker dat je deze factuur wilt verwijderen?");
            app.Tap("(OK)");
            Assert.Contains("Een verwerkte factuur kan niet worden verwijderd.", app.Screen);
        }

        [Fact]
        public void Email_factuur_checks_the_address_then_sends_it_to_the_outbox()
        {
            using var app = AppUnderTest.LoggedIn(dataFile: Data(1));
            app.Tap("tab Facturen");
            app.Tap("20260001 |");
            app.Tap("(menu) Meer");
            app.Tap("(Factuur mailen)");
            app.WaitFor("== Factuur mailen ==");
            // The Aan field starts with the seeded relatie's e-mail address, and choosing a
            // template fills the subject with the factuur number and the administratie's name.
            Assert.Contains("veld: info@jansen.example", app.Screen);
            app.Tap("E-mailsjabloon");
            app.Tap("Standaard factuurmail");
            app.WaitFor("veld: Factuur 20260001 van Demo Handel B.V.");

            // Text that is not an e-mail address is refused before sending; a valid address sends
            // the mail, returns to the details and appears in the backend's output.
            app.Type("Aan", "geen-adres");
            app.Tap("(E-mail versturen)");
            Assert.Contains("Vul geldige e-mailadressen in", app.Screen);

            app.Type("Aan", "info@jansen.example");
            app.Tap("(E-mail versturen)");
            app.WaitFor("-- De factuur is gemaild.");
            Assert.Contains("== 20260001 ==", app.Screen);
            Assert.Contains("Mail to info@jansen.example: Factuur 20260001 van Demo Handel B.V.", app.BackendOutput);
        }

        /// <summary>The rows of the facturen list on the screen.</summary>
        private static int Rows(AppUnderTest app) => Regex.Matches(app.Screen, @"^\[\d+\] 2026\d{4} \|", RegexOptions.Multiline).Count;

        /// <summary>
        /// The backend's data with, in Demo Handel B.V., the relatie Bakkerij Jansen, the artikel
        /// Croissant and count facturen 2026000n of n × € 10,00 excl. btw dated 1 January + n days.
        /// </summary>
        private static string Data(int count, int verwerkt = 0, bool facturenViewOnly = false)
        {
            // Starts from the backend's data, so users, permissions and everything not replaced
            // below stay as in that file.
            var data = JObject.Parse(File.ReadAllText(AppUnderTest.BackendDataFile));
            if (facturenViewOnly)
            {
                // The first user's permission entry with key 5 loses create, update and delete;
                // First throws when no entry has that key.
                var facturen = data["users"][0]["permissies"].First(p => (int)p["permissionKey"] == 5);
                facturen["create"] = facturen["update"] = facturen["delete"] = false;
            }

            // Relaties, artikelen and facturen of the first administratie are replaced outright,
            // so any that were in the source file are gone.
            var administratie = data["administraties"][0];
            administratie["relaties"] = new JArray(new JObject { ["id"] = 1, ["code"] = "1", ["bedrijf"] = "Bakkerij Jansen", ["email"] = "info@jansen.example" });
            administratie["artikelen"] = new JArray(new JObject
            {
                ["id"] = 1, ["code"] = "CR01", ["omschrijving"] = "Croissant", ["eenheidId"] = 1, ["btwCode"] = "HOOG_VERK",
                ["grootboekrekeningId"] = 14, ["prijsExclusief"] = 10.0, ["prijsInclusief"] = 12.1
            });
            // Factuur i gets number 2026 followed by i in four digits (i = 3 gives 20260003) and
            // one regel of 1 × i × € 10,00. It has a mutatieNummer only when i equals verwerkt, so
            // with the default 0 none has one, as i starts at 1.
            administratie["facturen"] = new JArray(Enumerable.Range(1, count).Select(i => new JObject
            {
                ["id"] = i,
                ["factuurNummer"] = $"2026{i:D4}",
                ["relatieId"] = 1,
                ["relatieNaam"] = "Bakkerij Jansen",
                ["factuurDatum"] = new DateTime(2026, 1, 1).AddDays(i),
                ["factuurSjabloonId"] = 1,
                ["betalingsTermijnInDagen"] = 30,
                ["bedragExclusief"] = 10.0 * i,
                ["bedragInclusief"] = 12.1 * i,
                ["mutatieNummer"] = i == verwerkt ? i : null,
                ["factuurRegels"] = new JArray(new JObject
                {
                    ["id"] = i, ["aantal"] = 1, ["omschrijving"] = "Regel " + i, ["btwCode"] = "HOOG_VERK", ["tegenrekeningId"] = 14,
                    ["prijsPerEenheidExclusief"] = 10.0 * i, ["prijsPerEenheidInclusief"] = 12.1 * i,
                    ["regelTotaalExclusief"] = 10.0 * i, ["regelTotaalInclusief"] = 12.1 * i
                })
            }));
            // The same temp file is written on each call, so it holds the data of the most recent
            // call.
            var path = Path.Combine(Path.GetTempPath(), "soltalix-facturen-test.json");
            File.WriteAllText(path, data.ToString());
            return path;
        }
    }
}
