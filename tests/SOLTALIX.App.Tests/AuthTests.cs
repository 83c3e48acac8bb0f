/*
 * End-to-end tests of signing in, the pin lock and the pages around them. Each test drives its own
 * AppUnderTest by typing into fields and tapping labels or named commands, then asserts on the
 * text of the rendered screen. Start opens at the login page; tests that begin from LoggedIn reach
 * the tabs at once and are asked for a pin after Restart. Restart, Phone.Sleep and Phone.Resume
 * relaunch or background the app, and WaitFor is used where a page only shows after a delay. Two
 * values the screen never shows are reached from outside: the mailed two-factor code is read from
 * the backend's output, and the last-active time is rewritten in the phone's secure storage file.
 */
using System;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class AuthTests
    {
        [Fact]
        public void Forgot_password_and_sign_up_open_the_account_pages_with_the_password_cleared()
        {
            using var app = AppUnderTest.Start();
            // The password is typed first so the later assertion can prove that leaving for an
            // account page empties it.
            app.Type("Wachtwoord", "geheim");

            app.Tap("Wachtwoord vergeten?");
            Assert.Contains("[Browser] https://secure.ledgerhost.example/bh/?SURL=resetwachtwoord.asp", app.Screen);
            // The search starts at the password label, so the first "veld:" after it is that
            // field's value, and an empty value there means the password was cleared before the
            // browser opened.
            Assert.Contains("veld: \n", app.Screen.Substring(app.Screen.IndexOf("Wachtwoord\n", StringComparison.Ordinal)));

            app.Tap("Vraag een proefabonnement aan");
            Assert.Contains("[Browser] https://secure.ledgerhost.example/bh/proefabonnement.asp", app.Screen);
        }

        [Fact]
        public void Two_factor_login_takes_the_mailed_code_and_one_administratie_needs_no_switch()
        {
            using var app = AppUnderTest.Start();
            app.Type("Gebruikersnaam", "tweestaps");
            app.Type("Wachtwoord", "Welkom02!");
            app.Tap("(Inloggen)");
            Assert.Contains("== Tweestapsverificatie ==", app.Screen);

            // A wrong code is sent first to check the error, and it must not end the two-factor
            // step, since the real code is entered on the same page afterwards.
            app.Type("Verificatiecode", "000000");
            app.Tap("(Verzenden)");
            Assert.Contains("De verificatiecode is ongeldig.", app.Screen);

            // The digits come from the backend's log line for this user; if that line is missing,
            // Groups[1].Value is empty and the next step fails on the code, not here.
            var code = Regex.Match(app.BackendOutput, @"code voor tweestaps: (\d+)").Groups[1].Value;
            app.Type("Verificatiecode", code);
            app.Tap("(Verzenden)");
            Assert.Contains("== Pincode instellen ==", app.Screen);

            // The same pin goes in twice, once to choose it and once to confirm it.
            app.EnterPin(AppUnderTest.Pin);
            app.EnterPin(AppUnderTest.Pin);
            app.Tap("(Sluiten)");
            app.Tap("] Demo Handel B.V.");
            Assert.Contains("== Dashboard ==", app.Screen);
            app.Tap("tab Meer");
            app.Tap("Instellingen");
            Assert.Contains("Pincode wijzigen", app.Screen);
            // With only one administratie, settings offer no switch.
            Assert.DoesNotContain("Wissel van administratie", app.Screen);
        }

        [Fact]
        public void A_differing_pin_confirmation_starts_over_and_biometrics_are_off_without_a_sensor()
        {
            using var app = AppUnderTest.Start();
            app.Type("Gebruikersnaam", AppUnderTest.User);
            app.Type("Wachtwoord", AppUnderTest.Password);
            app.Tap("(Inloggen)");
            // The phone has no fingerprint sensor, so the biometrics button starts off.
            Assert.Contains("(BiometrieKnop) (uit)", app.Screen);

            app.EnterPin("12345");
            app.EnterPin("54321");
            Assert.Contains("De pincodes komen niet overeen.", app.Screen);

            // Dismissing the mismatch restarts from the choice step, not the confirmation step, so
            // the next two pins are again a choice and a confirmation.
            app.Tap("(OK)");
            Assert.Contains("Kies een pincode van 5 cijfers", app.Screen);
            Assert.Contains("Met een pincode log je voortaan snel en veilig in.", app.Screen);
            app.EnterPin("54321");
            app.EnterPin("54321");
            Assert.Contains("== Welkom ==", app.Screen);
            // Turning biometrics off without a sensor and the pin retry both pass without anything
            // landing in the phone's error list.
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void A_restart_unlocks_with_the_pin_and_the_fifth_wrong_pin_goes_back_to_login()
        {
            using var app = AppUnderTest.LoggedIn();

            app.Restart();
            Assert.Contains("Voer je pincode in", app.Screen);
            app.EnterPin("11111");
            // Five attempts in all: one wrong pin leaves 4.
            Assert.Contains("Onjuiste pincode. Je hebt nog 4 pogingen.", app.Screen);
            app.Tap("(OK)");
            app.EnterPin(AppUnderTest.Pin);
            // The administratie page appears only after loading, so the test waits for it instead
            // of reading the screen at once.
            Assert.Contains("== Administratie kiezen ==", app.WaitFor("== Administratie kiezen =="));

            app.Restart();
            // Four wrong pins, each dismissed, use up 4 of the 5 attempts; the fifth below
            // triggers the lockout.
            for (var i = 0; i < 4; i++)
            {
                app.EnterPin("11111");
                app.Tap("(OK)");
            }

            app.EnterPin("11111");
            Assert.Contains("Je hebt te vaak een onjuiste pincode ingevoerd.", app.Screen);
            app.Tap("(OK)");
            Assert.Contains("== Inloggen ==", app.Screen);
        }

        [Fact]
        public void Forgetting_the_pin_logs_out_to_the_login_page_for_good()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Restart();

            // OptionsCommand on the pin page offers the ways out, logging in again or forgetting
            // the pin.
            app.Tap("OptionsCommand");
            Assert.Contains("(Opnieuw inloggen)", app.Screen);
            app.Tap("(Pincode vergeten)");
            Assert.Contains("== Inloggen ==", app.Screen);

            // After a restart the login page, not the pin page, shows, so forgetting the pin
            // cleared the stored session and did not only navigate away.
            app.Restart();
            Assert.Contains("== Inloggen ==", app.Screen);
        }

        [Fact]
        public void Administratie_switches_from_settings_and_from_the_dashboard_widget()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("tab Meer");
            app.Tap("Instellingen");

            app.Tap("Wissel van administratie");
            app.Tap("Sportvereniging De Demo");
            // The dashboard widget shows the chosen administratie only after the switch completes,
            // hence the wait.
            Assert.Contains("] Sportvereniging De Demo", app.WaitFor("] Sportvereniging De Demo"));
            Assert.Contains("== Dashboard ==", app.Screen);

            // The list raises its refresh state after a delay before the page shows.
            app.Tap("] Sportvereniging De Demo");
            Assert.Contains("== Administratie kiezen ==", app.WaitFor("== Administratie kiezen =="));
            app.Tap("Demo Handel B.V.");
            Assert.Contains("] Demo Handel B.V.", app.Screen);
        }

        [Fact]
        public void The_walkthrough_pages_through_after_login_and_again_from_settings()
        {
            using var app = AppUnderTest.Start();
            app.Type("Gebruikersnaam", AppUnderTest.User);
            app.Type("Wachtwoord", AppUnderTest.Password);
            app.Tap("(Inloggen)");
            app.EnterPin(AppUnderTest.Pin);
            app.EnterPin(AppUnderTest.Pin);
            Assert.Contains("== Welkom ==", app.Screen);
            Assert.Contains("Je administratie in je broekzak", app.Screen);

            // NextCommand and BackCommand are the walkthrough's paging commands, tapped by name
            // because they have no label.
            app.Tap("NextCommand");
            Assert.Contains("Facturen en offertes", app.Screen);
            app.Tap("BackCommand");
            Assert.Contains("Je administratie in je broekzak", app.Screen);
            app.Tap("(Sluiten)");
            app.Tap("Demo Handel B.V.");

            app.Tap("tab Meer");
            app.Tap("Instellingen");
            app.Tap("Rondleiding bekijken");
            // Opened from settings, the walkthrough shows the version heading instead of the
            // welcome shown after the first login, and closing it returns to settings.
            Assert.Contains("== Nieuw in versie 1.2.0 ==", app.Screen);
            app.Tap("(Sluiten)");
            Assert.Contains("== Instellingen ==", app.Screen);
        }

        [Fact]
        public void A_version_the_server_no_longer_supports_offers_the_store()
        {
            // The server's minimum of 2.0.0 is above the app's own 1.2.0 named in the walkthrough
            // test, so login must stop at the update message.
            using var app = AppUnderTest.Start(DashboardTests.Data(data => data["minimumVersion"] = "2.0.0"));

            app.Type("Gebruikersnaam", AppUnderTest.User);
            app.Type("Wachtwoord", AppUnderTest.Password);
            app.Tap("(Inloggen)");
            Assert.Contains("-- Update je app", app.Screen);
            Assert.Contains("de minimale versie is 2.0.0", app.Screen);

            app.Tap("Play Store");
            Assert.Contains("[Browser] https://play.google.com/store/apps/", app.Screen);
            // Opening the store leaves the app on the login page, since an unsupported version may
            // not go further.
            Assert.Contains("== Inloggen ==", app.Screen);
        }

        [Fact]
        public void The_app_locks_when_it_comes_back_after_15_minutes()
        {
            using var app = AppUnderTest.LoggedIn();

            // A sleep and an immediate resume stay well under 15 minutes, so the dashboard returns
            // unlocked.
            app.Phone.Sleep();
            Assert.Contains("== Dashboard ==", app.Phone.Resume());

            app.Phone.Sleep();
            // The time is rewritten while the app is asleep and before Resume, so the resume reads
            // a last-active moment 16 minutes back, one past the 15-minute limit.
            SetLastActive(app, DateTimeOffset.UtcNow.AddMinutes(-16));
            var screen = app.Phone.Resume();
            Assert.Contains("Voer je pincode in", screen);
            Assert.Contains("-- Je bent uitgelogd.", screen);
        }

        [Fact]
        public void Settings_change_the_pin_after_the_old_one_and_log_out_to_it()
        {
            using var app = AppUnderTest.LoggedIn();
            app.Tap("tab Meer");
            app.Tap("Instellingen");
            Assert.Contains("Support", app.Screen);
            // Without a sensor the settings page shows no biometrics toggle at all, neither on nor
            // off.
            Assert.DoesNotContain("[aan]", app.Screen);
            Assert.DoesNotContain("[uit]", app.Screen);

            app.Tap("Pincode wijzigen");
            // Changing the pin first checks the old one, with the same five-attempt count as
            // unlocking.
            app.EnterPin("11111");
            Assert.Contains("Onjuiste pincode. Je hebt nog 4 pogingen.", app.Screen);
            app.Tap("(OK)");
            app.EnterPin(AppUnderTest.Pin);
            app.EnterPin("54321");
            app.EnterPin("54320");
            Assert.Contains("De pincodes komen niet overeen.", app.Screen);
            // After the mismatch only the new pin is asked again; the old pin is not checked a
            // second time.
            app.Tap("(OK)");
            Assert.Contains("Kies een nieuwe pincode", app.Screen);
            app.EnterPin("54321");
            app.EnterPin("54321");
            Assert.Contains("Je pincode is gewijzigd.", app.Screen);

            // Logging out is confirmed in a dialog: Cancel stays on settings, while OK goes to the
            // pin page, not the login page, and the new pin opens it.
            app.Tap("Uitloggen");
            app.Tap("(Annuleren)");
            Assert.Contains("== Instellingen ==", app.Screen);
            app.Tap("Uitloggen");
            app.Tap("(OK)");
            Assert.Contains("Voer je pincode in", app.Screen);
            app.EnterPin("54321");
            Assert.Contains("== Administratie kiezen ==", app.WaitFor("== Administratie kiezen =="));
        }

        /// <summary>The time the app last went to the background, as kept in its secure storage.</summary>
        private static void SetLastActive(AppUnderTest app, DateTimeOffset time)
        {
            const string LastActiveKey = "9aa0b158-d54b-4f86-b4d6-9273b53f80f5";
            var file = Path.Combine(app.Phone.DataDir, "securestorage.json");
            // The whole file is parsed and written back, so every other key the app keeps there
            // survives the change.
            var storage = JsonNode.Parse(File.ReadAllText(file));
            // The value is the time in Unix milliseconds written as decimal text, then UTF-8 and
            // Base64: for example 1000 becomes the text "1000" and then "MTAwMA==".
            storage[LastActiveKey] = Convert.ToBase64String(Encoding.UTF8.GetBytes(time.ToUnixTimeMilliseconds().ToString()));
            File.WriteAllText(file, storage.ToJsonString());
        }
    }
}
