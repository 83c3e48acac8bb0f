/*
 * Checks the balans, winst en verlies, openstaande posten and grootboekkaart screens against
 * mutaties booked straight on the backend. BackendApi logs in as the demo user once in its
 * constructor, then posts, reads, uploads and finds files as JSON over HTTP, blocking on each
 * call. Book and Mutatie use it to add three relaties and three mutaties dated in the current
 * year, and the expected amounts follow from those bookings. One test instead edits permissions in
 * a copy of the data file before the app starts.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class OverzichtenTests
    {
        /// <summary>
        /// Grootboekrekening ids in the backend data, passed as grootboekRekeningId and
        /// tegenRekeningId when booking.
        /// </summary>
        private const int Bank = 5, EigenVermogen = 2, Debiteuren = 6, Crediteuren = 8, Kantoorkosten = 13, OmzetHoog = 14, OmzetLaag = 15;

        [Fact]
        public void Balans_per_date_with_groups_and_a_row_opens_its_grootboekkaart()
        {
            using var app = AppUnderTest.LoggedIn();
            Book(new BackendApi());
            app.Tap("tab Meer");
            app.Tap("Balans");

            // From Book: the storting puts 10.000,00 on Bank and the sales invoice 1.000 + 210 btw
            // = 1.210,00 on Debiteuren, while the result is 1.000 omzet − 200 kantoorkosten =
            // 800,00.
            Assert.Contains("1100 | Bank | € 10.000,00", app.Screen);
            Assert.Contains("1300 | Debiteuren | € 1.210,00", app.Screen);
            Assert.Contains("Resultaat (winst)\n€ 800,00", app.Screen);

            app.Tap("Groepen weergevenVeld");
            Assert.Contains("Liquide middelen", app.Screen);

            // Tapping the date control opens a picker; 15 January lies before the sales invoice of
            // 1 February, so Debiteuren drops out of the balans.
            app.Tap("<ContentView>");
            app.Type("datum", $"15-01-{Year}");
            app.Tap("(OK)");
            Assert.Contains($"veld: 15-01-{Year}", app.Screen);
            Assert.DoesNotContain("Debiteuren", app.Screen);

            app.Tap("Bank");
            Assert.Contains("== 1100 - Bank ==", app.Screen);
            Assert.Contains($"02-01-{Year} | 1 | € 10.000,00 | Storting", app.Screen);
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Winst_en_verlies_per_period_and_a_row_opens_its_grootboekkaart()
        {
            using var app = AppUnderTest.LoggedIn();
            Book(new BackendApi());
            app.Tap("tab Meer");
            app.Tap("Winst en verlies");

            Assert.Contains("4800 | Kantoorkosten | € 200,00", app.Screen);
            Assert.Contains("8000 | Omzet hoog tarief | € 1.000,00", app.Screen);
            Assert.Contains("Winst\n€ 800,00", app.Screen);

            // One period back is the previous calendar year, in which nothing was booked, so
            // Kantoorkosten disappears; NextPeriodCommand then returns to the current year.
            app.Tap("PreviousPeriodCommand");
            Assert.Contains($"veld: 01-01-{Year - 1}", app.Screen);
            Assert.DoesNotContain("Kantoorkosten", app.Screen);
            app.Tap("NextPeriodCommand");

            app.Tap("Omzet hoog tarief");
            Assert.Contains("== 8000 - Omzet hoog tarief ==", app.Screen);
            Assert.Contains($"01-02-{Year} | 2 | F{Year}-001 | € -1.000,00 | Advies", app.Screen);

            app.Back();
            // Taps the element just above NextPeriodCommand and sets the end date to the end of
            // next year. The period 01-01-Year to 31-12-Year+1 then spans two years, so the next
            // step shifts it by two years to Year+2 through Year+3.
            app.Phone.Tap(app.Line("NextPeriodCommand") - 1);
            app.Type("datum:", $"31-12-{Year + 1}");
            app.Tap("(OK)");
            app.Tap("NextPeriodCommand");
            Assert.Contains($"veld: 01-01-{Year + 2}", app.Screen);
            Assert.Contains($"veld: 31-12-{Year + 3}", app.Screen);
        }

        [Fact]
        public void Open_posten_per_tab_filtered_by_relatie_and_loaded_page_by_page_as_the_grootboekkaart()
        {
            using var app = AppUnderTest.LoggedIn();
            var api = new BackendApi();
            Book(api);
            // 72 extra invoices of 10 to De Vries bring the open debtor total to 1.210 + 72 × 10 =
            // 1.930,00 and push the list past one page, so LoadMore is needed to reach V72.
            for (var i = 1; i <= 72; i++)
            {
                api.Post("v4/mutaties", Mutatie(2, $"{Year}-06-01", Debiteuren, 3, $"V{i:00}", "Verkoop", (OmzetLaag, 10, 0, null)));
            }

            app.Tap("tab Meer");
            app.Tap("Openstaande posten");
            Assert.Contains($"F{Year}-001 | € 1.210,00 | Jansen BV", app.Screen);
            Assert.Contains("Totaal openstaand\n€ 1.930,00", app.Screen);
            Assert.Contains("LoadMore", app.Screen);
            app.Tap("LoadMore");
            Assert.Contains("V72 | € 10,00 | De Vries", app.Screen);
            Assert.DoesNotContain("LoadMore", app.Screen);

            app.Tap("(Te betalen)");
            Assert.Contains("INK-77 | € 242,00 | Pietersen Leverancier", app.Screen);
            app.Tap("(menu) Filter");
            app.WaitFor("== Filter ==");
            app.Tap("Relatie");
            app.Tap("Jansen BV");
            app.Tap("Aflopend");
            app.Tap("(Toepassen)");
            // Te betalen holds only INK-77 from Pietersen Leverancier, so filtering on Jansen BV
            // leaves nothing; removing the chip drops the relatie but keeps the descending sort.
            Assert.Contains("Er zijn geen open posten gevonden.", app.Screen);
            app.Tap("FilterVerwijderen");
            Assert.Contains("INK-77 | € 242,00", app.WaitFor("INK-77"));
            Assert.Contains("Sorteer op Datum, Aflopend", app.Screen);

            app.Back();
            app.Tap("Balans");
            // The Debiteuren grootboekkaart lists the same 73 bookings page by page, and its saldo
            // equals the open total above.
            app.Tap("Debiteuren");
            Assert.Contains("LoadMore", app.Screen);
            app.Tap("LoadMore");
            Assert.Contains($"01-02-{Year} | 2 | F{Year}-001 | € 1.210,00", app.Screen);
            Assert.Contains("Saldo\n€ 1.930,00", app.Screen);
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Open_post_details_open_the_bijlage_and_the_factuur_pdf()
        {
            using var app = AppUnderTest.LoggedIn();
            var api = new BackendApi();
            Book(api);
            // Uploads the JPEG from BestandenTests and keeps the returned file id, which is linked
            // to the purchase mutatie through bestandKoppelId so its open post shows one bijlage.
            var bon = (int)api.Upload("bon.jpg", System.IO.File.ReadAllBytes(BestandenTests.Jpeg()), 0)["file"]["id"];
            var mutatie = JObject.Parse(Mutatie(1, $"{Year}-04-01", Crediteuren, 2, "INK-78", "Bureau", (Kantoorkosten, 100, 21, "HOOG_INK")));
            mutatie["bestandKoppelId"] = bon;
            api.Post("v4/mutaties", mutatie.ToString());
            // This factuur, posted with verwerkenInBoekhouding true, shows up under Te ontvangen
            // numbered as the year followed by 0001, and its PDF is opened below.
            api.Post("v4/facturen", JsonConvert.SerializeObject(new
            {
                relatieId = 1, verwerkenInBoekhouding = true, factuurDatum = $"{Year}-05-01",
                factuurRegels = new[] { new { aantal = 1, btwCode = "HOOG_VERK", prijsPerEenheidExclusief = 500, tegenrekeningId = OmzetHoog, omschrijving = "Advies mei" } }
            }));

            app.Tap("tab Meer");
            app.Tap("Openstaande posten");
            app.Tap("(Te betalen)");
            app.Tap("INK-78");
            Assert.Contains("Openstaande post crediteur", app.Screen);
            Assert.Contains("Bijlagen\n(1)", app.Screen);

            app.Tap("bon.jpg");
            Assert.Contains("== bon ==", app.Screen);
            Assert.Contains(".jpg", app.Screen);

            app.Back();
            app.Back();
            app.Tap("(Te ontvangen)");
            app.Tap($"{Year}0001");
            app.Tap("(menu) Download");
            Assert.Contains($"== {Year}0001 ==", app.Screen);
            Assert.Contains("1 / 1", app.Screen);
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Without_grootboek_and_archive_rights_a_row_and_a_shared_file_are_refused()
        {
            var data = JObject.Parse(System.IO.File.ReadAllText(AppUnderTest.BackendDataFile));
            var rechten = data["users"][0]["permissies"];
            // Removes view on key 6 and create on key 1 for the first user; Single throws if a key
            // is missing or appears twice.
            rechten.Single(p => (int)p["permissionKey"] == 6)["view"] = false;
            rechten.Single(p => (int)p["permissionKey"] == 1)["create"] = false;
            var dataFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"soltalix-rechten-{Guid.NewGuid():N}.json");
            System.IO.File.WriteAllText(dataFile, data.ToString());

            using var app = AppUnderTest.LoggedIn(dataFile: dataFile);
            Book(new BackendApi());
            app.Tap("tab Meer");
            app.Tap("Balans");
            app.Tap("Bank");
            Assert.Contains("Je hebt geen rechten voor deze actie.", app.Screen);
            Assert.Contains("== Balans ==", app.Screen);

            // A file shared into the app without the create right is refused with a message, and
            // the balans stays on screen.
            app.Share("EBINTERNALSHARE", BestandenTests.Jpeg());
            Assert.Contains("Je hebt geen permissies om bestanden toe te voegen", app.Screen);
            Assert.Contains("== Balans ==", app.Screen);
        }

        /// <summary>
        /// Bookings and expected texts use the current year, so the asserted dates follow the
        /// calendar.
        /// </summary>
        private static int Year => DateTime.Today.Year;

        /// <summary>
        /// Relaties Jansen BV (1), Pietersen Leverancier (2) and De Vries (3), and three mutaties:
        /// capital on the bank, a sales invoice to Jansen and a purchase invoice from Pietersen.
        /// </summary>
        private static void Book(BackendApi api)
        {
            foreach (var naam in new[] { "Jansen BV", "Pietersen Leverancier", "De Vries" })
            {
                api.Post("v4/relaties", JsonConvert.SerializeObject(new { relatie = new { bedrijf = naam } }));
            }

            api.Post("v4/mutaties", Mutatie(7, $"{Year}-01-02", Bank, null, null, "Storting kapitaal", (EigenVermogen, 10000, 0, null)));
            api.Post("v4/mutaties", Mutatie(2, $"{Year}-02-01", Debiteuren, 1, $"F{Year}-001", "Advies februari", (OmzetHoog, 1000, 210, "HOOG_VERK")));
            api.Post("v4/mutaties", Mutatie(1, $"{Year}-03-01", Crediteuren, 2, "INK-77", "Kantoorartikelen", (Kantoorkosten, 200, 42, "HOOG_INK")));
        }

        /// <summary>
        /// Serializes one mutatie with a single regel. A null relatie or factuur is written as a
        /// JSON null, Newtonsoft's default, and the tuple's field names become the regel's property
        /// names.
        /// </summary>
        private static string Mutatie(int soort, string datum, int rekening, int? relatie, string factuur, string omschrijving,
            (int tegenRekeningId, double bedrag, double btw, string btwCode) regel) => JsonConvert.SerializeObject(new
            {
                soort, datum, grootboekRekeningId = rekening, relatieId = relatie, factuurNummer = factuur, omschrijving,
                mutatieRegels = new[] { new { regel.tegenRekeningId, regel.bedrag, regel.btw, regel.btwCode } }
            });
    }

    /// <summary>
    /// The test's backend called as the app's server: logged in as the demo user, JSON in and out.
    /// The app on the phone is pointed at it through SOLTALIX_API_URL.
    /// </summary>
    internal sealed class BackendApi
    {
        private readonly HttpClient _http = new HttpClient();

        public BackendApi()
        {
            _http.BaseAddress = new Uri(Environment.GetEnvironmentVariable("SOLTALIX_API_URL"));
            // The login request goes out before the Authorization header is set, and the token
            // from its reply is then sent as a bearer token on every later request.
            var login = Post("v4/auth/login", JsonConvert.SerializeObject(new { username = AppUnderTest.User, password = AppUnderTest.Password }));
            _http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)login["token"]);
        }

        public JObject Post(string path, string json)
        {
            // Blocks on the async call with Result; a failing status fails the test with the
            // response body as message, and a body that is not a JSON object makes Parse throw.
            var response = _http.PostAsync(path, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            var body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, body);
            return JObject.Parse(body);
        }

        public JObject Get(string path) => JObject.Parse(_http.GetStringAsync(path).Result);

        public byte[] Download(int fileId) => _http.GetByteArrayAsync($"v4/bestanden/download/{fileId}").Result;

        public JObject Upload(string fileName, byte[] data, int? directoryId) =>
            Post("v4/bestanden/upload", JsonConvert.SerializeObject(new { fileName, data = Convert.ToBase64String(data), scan = false, directoryId }));

        /// <summary>The stored file with this name, in any folder, or null.</summary>
        public JToken File(string naam)
        {
            // Searches depth first: a directory's files are checked before its subdirectories are
            // fetched one by one, and the lazy Select stops fetching at the first match; null
            // comes back when no directory holds the name.
            JToken Find(JToken directory) => directory["files"].FirstOrDefault(f => (string)f["naam"] == naam)
                ?? directory["directories"].Select(d => Find(Get($"v4/bestanden/{(int)d["id"]}"))).FirstOrDefault(f => f != null);
            return Find(Get("v4/bestanden"));
        }
    }
}
