/*
 * End-to-end tests of the dashboard widgets, the add menu, the timer, the Meer tab, the tab
 * layout, and the feedback and support pages, driven through AppUnderTest's text screen. Book
 * posts bookings straight to the backend's API, so the widgets have figures after a refresh. Data
 * writes a changed copy of the backend's starting data for a test that needs other permissions.
 * Below turns a heading into the number of the tappable line under it, because several widgets
 * offer the same "(Details)" text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class DashboardTests
    {
        /// <summary>
        /// These are the ids Book sends in the booking body: three grootboekrekening ids and the
        /// mutatie soort.
        /// </summary>
        private const int Kas = 4, Debiteuren = 6, OmzetHoog = 14, Memoriaal = 7;

        [Fact]
        public void Refresh_shows_new_bookings_and_the_widgets_open_saldo_open_posten_and_the_month()
        {
            using var app = AppUnderTest.LoggedIn();
            // Both bookings are dated today: 250 through Kas, and 121 through Debiteuren with a
            // relatie and factuurnummer F1 placed before the body's other fields.
            Book(app, Kas, OmzetHoog, 250);
            Book(app, Debiteuren, OmzetHoog, 121, "\"relatieId\":1,\"factuurNummer\":\"F1\",");
            // The month uses Dutch month names, matching the widget row label.
            var month = DateTime.Today.ToString("MMMM yyyy", new CultureInfo("nl-NL"));

            app.Tap("(vernieuwen)");
            Assert.Contains("Saldo betalingsmiddelen\n€ 250,00", app.Screen);
            Assert.Contains("Te ontvangen\n€ 121,00", app.Screen);
            // The month widget adds both bookings on the omzet rekening: 250 + 121 = 371.
            Assert.Contains($"{month} | € 371,00", app.Screen);

            // Each widget has its own "(Details)" button, so the line number found under the
            // heading is tapped through Phone directly.
            app.Phone.Tap(Below(app, "Saldo betalingsmiddelen", "(Details)"));
            // The details page loads after the tap; WaitFor returns the screen once the Kas line
            // is there.
            Assert.Contains("1000 | Kas | € 250,00", app.WaitFor("1000 | Kas"));
            app.Back();

            app.Phone.Tap(Below(app, "Te ontvangen", "(Details)"));
            Assert.Contains("F1 | € 121,00", app.WaitFor("F1 |"));
            app.Tap("(menu) Sluiten");

            app.Tap($"{month} |");
            Assert.Contains($"== {month} ==", app.Screen);
            // The month page lists the omzet rekening with the same total of 371.
            Assert.Contains("8000 | Omzet hoog tarief | € 371,00", app.Screen);
        }

        [Fact]
        public void Without_the_permissions_the_widgets_and_the_add_button_stay_away()
        {
            var file = Data(data =>
            {
                // Every permission loses create, and view stays only where permissionKey is
                // neither 2 nor 3.
                foreach (var permissie in data["users"][0]["permissies"].AsArray())
                {
                    permissie["create"] = false;
                    // For example, key 2 or 3 gets view false, and any other key gets view true.
                    permissie["view"] = (int)permissie["permissionKey"] is not (2 or 3);
                }
            });
            using var app = AppUnderTest.LoggedIn(dataFile: file);

            // With those view rights gone the Timer, Saldo and Winst en verlies widgets are not
            // shown while Te ontvangen still is. With no create right the add button is hidden
            // too.
            Assert.Contains("Te ontvangen", app.Screen);
            Assert.DoesNotContain("Timer", app.Screen);
            Assert.DoesNotContain("Saldo betalingsmiddelen", app.Screen);
            Assert.DoesNotContain("Winst en verlies", app.Screen);
            Assert.DoesNotContain("(Toevoegen)", app.Screen);
        }

        [Fact]
        public void The_add_button_offers_each_form()
        {
            using var app = AppUnderTest.LoggedIn();
            // Each add-menu option is paired with the heading of the page it must open. The photo
            // option opens the scan page, not a page of its own name.
            foreach (var (option, page) in new[]
            {
                ("Foto toevoegen", "Document scannen"), ("Factuur toevoegen", "Factuur toevoegen"), ("Offerte toevoegen", "Offerte toevoegen"),
                ("Relatie toevoegen", "Relatie toevoegen"), ("Uren toevoegen", "Uren toevoegen")
            })
            {
                app.Tap("(Toevoegen)");
                app.Tap($"({option})");
                Assert.Contains($"== {page} ==", app.Screen);
                // Sluiten returns to the dashboard, so each loop round starts from the same add
                // button.
                app.Tap("(menu) Sluiten");
            }

            Assert.Contains("== Dashboard ==", app.Screen);
            app.Tap("(Toevoegen)");
            // The first administratie offers no member form. Back closes the add menu before
            // switching.
            Assert.DoesNotContain("Lid toevoegen", app.Screen);
            app.Back();
            // After switching to the other administratie in the picker, "Lid toevoegen" appears in
            // the same menu.
            app.Tap("] Demo Handel B.V.");
            app.Tap("Sportvereniging De Demo");
            app.Tap("(Toevoegen)");
            app.Tap("(Lid toevoegen)");
            Assert.Contains("== Lid toevoegen ==", app.Screen);
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void The_timer_runs_registers_into_the_uur_form_and_resets()
        {
            using var app = AppUnderTest.LoggedIn();

            app.Tap("(Start)");
            Assert.Contains("(melding) Timer: Timer loopt", app.Screen);
            // The wait lasts until the timer has counted a full second, so Registreer passes a
            // non-zero time.
            app.WaitFor("00:00:01");
            app.Tap("(Registreer)");
            Assert.Contains("== Uren toevoegen ==", app.Screen);

            app.Tap("(menu) Sluiten");
            Assert.Contains("(Start)", app.Screen);
            // Closing the uur form does not reset the timer: Start is offered again and the
            // display keeps its time instead of 00:00:00.
            Assert.DoesNotContain("00:00:00", app.Screen);
            app.Tap("ResetTimerCommand");
            Assert.Contains("00:00:00", app.Screen);
            // Reset sets the display back to zero and removes the timer notification.
            Assert.DoesNotContain("(melding)", app.Screen);
        }

        [Fact]
        public void The_timer_notification_opens_the_dashboard_in_the_meer_tab_when_it_is_no_tab()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("(Start)");
            app.Tap("tab Meer");
            app.Tap("Menu wijzigen");
            // Unticking the dashboard in the tab layout removes it as a tab, so it is then reached
            // only through Meer.
            app.Tap("] Dashboard");
            app.Tap("(Opslaan)");
            Assert.Contains("tab Facturen *", app.Screen);

            // A share with the EBOPENTIMER action must open the dashboard with the running timer.
            // The file argument is a photo from BestandenTests.
            app.Share("EBOPENTIMER", BestandenTests.Jpeg());
            var screen = app.WaitFor("== Dashboard ==");
            // The dashboard opens inside the Meer tab, marked with the asterisk, because it is no
            // longer a tab itself.
            Assert.Contains("== Dashboard ==\n[1] tab Facturen\n[2] tab Relaties\n[3] tab Uren\n[4] tab Meer *", screen);
            Assert.Contains("(Registreer)", screen);
        }

        [Fact]
        public void Every_meer_entry_opens_its_page()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("tab Meer");
            foreach (var (entry, page) in new[]
            {
                ("Offertes", "Offertes"), ("Bestanden", "Digitaal archief"), ("Balans", "Balans"), ("Winst en verlies", "Winst en verlies"),
                ("Openstaande posten", "Openstaande posten"), ("Mutaties", "Mutaties")
            })
            {
                // The "] " prefix matches the entry's label right after its bracketed line number.
                app.Tap($"] {entry}");
                Assert.Contains($"== {page} ==", app.Screen);
                // Back returns to the Meer list, so each entry is opened from the same page.
                app.Back();
            }

            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void The_tab_layout_keeps_two_to_four_tabs()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("tab Meer");
            app.Tap("Menu wijzigen");

            app.Tap("] Offertes");
            // The starting layout already has four tabs, so a fifth is refused. Unticking Uren
            // frees the place for Offertes.
            Assert.Contains("Je kunt maximaal 4 tabs kiezen.", app.Screen);
            app.Tap("] Uren");
            app.Tap("] Offertes");
            app.Tap("(Opslaan)");
            Assert.Contains("tab Offertes", app.Screen);
            Assert.DoesNotContain("tab Uren", app.Screen);

            app.Tap("tab Meer");
            app.Tap("Menu wijzigen");
            foreach (var tab in new[] { "Facturen", "Relaties", "Offertes" })
            {
                // Unticking three of the four chosen tabs leaves one, below the minimum of two, so
                // saving is refused.
                app.Tap($"] {tab}");
            }

            app.Tap("(Opslaan)");
            Assert.Contains("Kies ten minste 2 tabs", app.Screen);
        }

        [Fact]
        public void Feedback_is_required_and_sent_and_the_review_question_leads_to_it()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("(Toevoegen)");
            // This option makes the app ask for a review after the next save. Saving a new relatie
            // then triggers it.
            app.Tap("(Vraag om feedback na volgende save actie)");
            app.Tap("(Toevoegen)");
            app.Tap("(Relatie toevoegen)");
            app.Type("Bedrijf", "Jansen BV");
            app.Tap("(Opslaan)");
            Assert.Contains("-- Beoordeel de app --", app.WaitFor("-- Beoordeel de app --"));

            // Declining the review leads to the feedback form. Its text field must be filled
            // before sending succeeds.
            app.Tap("(Nee, bedankt)");
            Assert.Contains("== Feedback ==", app.Screen);
            app.Tap("(Versturen)");
            Assert.Contains("Dit veld is verplicht.", app.Screen);
            app.Type("Feedback", "Fijne app");
            app.Tap("(Versturen)");
            Assert.Contains("Bedankt, je feedback is verstuurd.", app.Screen);
        }

        [Fact]
        public void Support_opens_mail_phone_and_website()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("tab Meer");
            app.Tap("Instellingen");
            app.Tap("Feedback sturen");
            app.Tap("Neem contact op met support");
            Assert.Contains("== Support ==", app.Screen);

            // Each contact is tapped by part of its text. The screen then shows which launcher was
            // called, with the matching kind of address.
            app.Tap("@");
            Assert.Contains("[Email] support@", app.Screen);
            app.Tap("(020");
            Assert.Contains("[PhoneDialer] 020", app.Screen);
            app.Tap("(Naar de website)");
            Assert.Contains("[Browser] https://", app.Screen);
        }

        /// <summary>The number of the first actionable line with the text below the heading.</summary>
        private static int Below(AppUnderTest app, string heading, string text)
        {
            // Everything before the heading is cut off, so only lines below it are searched.
            var below = app.Screen.Substring(app.Screen.IndexOf(heading, StringComparison.Ordinal));
            // Tappable lines start with "[", and the first of them containing the text is used.
            // First throws if there is none.
            var line = below.Split('\n').First(l => l.StartsWith("[", StringComparison.Ordinal) && l.Contains(text));
            // For example, in "[12] (Details)" the closing bracket is at index 3, so Substring(1,
            // 2) gives "12".
            return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
        }

        /// <summary>A copy of the backend's starting data with a change, for AppUnderTest.Start.</summary>
        internal static string Data(Action<JsonNode> change)
        {
            // The starting data is read fresh on every call, so a change never builds on another
            // test's.
            var data = JsonNode.Parse(File.ReadAllText(AppUnderTest.BackendDataFile));
            change(data);
            // A GUID in the file name gives every call its own file.
            var file = Path.Combine(Path.GetTempPath(), $"soltalix-data-{Guid.NewGuid():N}.json");
            File.WriteAllText(file, data.ToJsonString());
            return file;
        }

        /// <summary>Books a memoriaal through the backend: the amount on one rekening against another, today.</summary>
        private static void Book(AppUnderTest app, int rekening, int tegenRekening, double bedrag, string extra = "")
        {
            // Book uses its own HttpClient and logs in with the test user, separately from the
            // app's session.
            using var http = new HttpClient { BaseAddress = new Uri(app.ApiUrl) };
            var login = http.PostAsync("v4/auth/login", Json($"{{\"username\":\"{AppUnderTest.User}\",\"password\":\"{AppUnderTest.Password}\"}}")).Result;
            // The token from the login response is sent as the Bearer header of the booking
            // request.
            var token = JsonNode.Parse(login.Content.ReadAsStringAsync().Result)["token"].GetValue<string>();
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // The extra text goes right after the opening brace, so it must end with a comma. The
            // amount uses the invariant culture so it is written with a decimal point, as JSON
            // needs.
            var body = $"{{{extra}\"soort\":{Memoriaal},\"datum\":\"{DateTime.Today:yyyy-MM-dd}T00:00:00\",\"grootboekRekeningId\":{rekening},"
                + $"\"mutatieRegels\":[{{\"tegenRekeningId\":{tegenRekening},\"bedrag\":{bedrag.ToString(CultureInfo.InvariantCulture)},\"btw\":0}}]}}";
            // A non-success status throws, so the test fails before the app is checked.
            http.PostAsync("v4/mutaties", Json(body)).Result.EnsureSuccessStatusCode();
        }

        private static StringContent Json(string json) => new StringContent(json, Encoding.UTF8, "application/json");
    }
}
