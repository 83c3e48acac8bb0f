/*
 * Drives the app through its login page and checks where each attempt lands. A full login ends on
 * the dashboard of the demo administratie with no phone errors. A missing or wrong password leaves
 * the login page up with its message.
 */
using Xunit;

namespace SOLTALIX.App.Tests
{
    public class LoginTests
    {
        [Fact]
        public void Login_with_pin_and_administratie_reaches_the_dashboard()
        {
            using var app = AppUnderTest.LoggedIn();

            Assert.Contains("== Dashboard ==", app.Screen);
            Assert.Contains("tab Facturen", app.Screen);
            Assert.Contains("Demo Handel B.V.", app.Screen);
            Assert.Contains("Saldo betalingsmiddelen", app.Screen);
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void Empty_password_shows_the_required_message_and_stays_on_the_login_page()
        {
            using var app = AppUnderTest.Start();
            Assert.Contains("Gebruikersnaam", app.Screen);

            // Only the username is filled in, so the password stays empty and the check on both
            // fields must keep the app on this page.
            app.Type("Gebruikersnaam", AppUnderTest.User);
            app.Tap("(Inloggen)");

            Assert.Contains("Vul je gebruikersnaam en wachtwoord in.", app.Screen);
            Assert.Contains("== Inloggen ==", app.Screen);
        }

        [Fact]
        public void Wrong_password_shows_the_failed_login_message()
        {
            using var app = AppUnderTest.Start();

            app.Type("Gebruikersnaam", AppUnderTest.User);
            app.Type("Wachtwoord", "fout");
            app.Tap("(Inloggen)");

            Assert.Contains("Inloggen is mislukt.", app.Screen);
            Assert.Contains("== Inloggen ==", app.Screen);
        }
    }
}
