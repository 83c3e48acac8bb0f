using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DeviceHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOLTALIX.App.Tests
{
    /// <summary>
    /// The app on the stand-in phone, against its own backend on a free loopback port; a test
    /// acts as a user through the screen text: find a numbered line, tap it, type into it.
    /// </summary>
    public sealed class AppUnderTest : IDisposable
    {
        public const string User = "demo";
        public const string Password = "Welkom01!";
        public const string Pin = "12345";

        private readonly Process _backend;

        private readonly StringBuilder _backendOutput;

        private AppUnderTest(Process backend, StringBuilder backendOutput, string apiUrl, Phone phone, string screen)
        {
            _backend = backend;
            _backendOutput = backendOutput;
            ApiUrl = apiUrl;
            Phone = phone;
            Screen = screen;
        }

        public Phone Phone { get; private set; }

        /// <summary>The backend's address, e.g. http://127.0.0.1:1234/api/.</summary>
        public string ApiUrl { get; }

        /// <summary>The screen after the last step.</summary>
        public string Screen { get; private set; }

        /// <summary>Starts the backend (with dataFile in place of its data.json, when given) and the app.</summary>
        public static AppUnderTest Start(string dataFile = null)
        {
            var backendOutput = new StringBuilder();
            var backend = StartBackend(dataFile, backendOutput, out var apiUrl);
            var phone = Phone.Start(typeof(SOLTALIX.App.Droid.MainActivity).Assembly, apiUrl);
            return new AppUnderTest(backend, backendOutput, apiUrl, phone, phone.Screen());
        }

        /// <summary>The app is closed and started again on the same data folder, against the same backend.</summary>
        public string Restart()
        {
            Phone = Phone.Start(typeof(SOLTALIX.App.Droid.MainActivity).Assembly, ApiUrl, Phone.DataDir);
            return Screen = Phone.Screen();
        }

        /// <summary>Starts the app and goes through login, PIN, walkthrough and administratie to the dashboard.</summary>
        public static AppUnderTest LoggedIn(string administratie = "Demo Handel B.V.", string dataFile = null)
        {
            var app = Start(dataFile);
            app.Type("Gebruikersnaam", User);
            app.Type("Wachtwoord", Password);
            app.Tap("(Inloggen)");
            app.EnterPin(Pin);
            app.EnterPin(Pin);
            app.Tap("(Sluiten)");
            app.Tap(administratie);
            return app;
        }

        /// <summary>The number of the first actionable line that contains text; the screen is read again for a while when it has none yet.</summary>
        public int Line(string text)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            string line;
            while ((line = Screen.Split('\n').FirstOrDefault(l => Regex.IsMatch(l, @"^\[\d+\]") && l.Contains(text))) == null)
            {
                if (DateTime.UtcNow > deadline)
                {
                    throw new InvalidOperationException($"No line with '{text}' on the screen:\n{Screen}");
                }

                System.Threading.Thread.Sleep(100);
                Screen = Phone.Screen();
            }

            return int.Parse(Regex.Match(line, @"^\[(\d+)\]").Groups[1].Value);
        }

        public string Tap(string text) => Screen = Phone.Tap(Line(text));

        public string Back() => Screen = Phone.Back();

        /// <summary>Types into the field that follows the label (or holds the placeholder) text; a line that is exactly the label goes first.</summary>
        public string Type(string label, string value)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            string field;
            while ((field = Field(label)) == null && DateTime.UtcNow < deadline)
            {
                System.Threading.Thread.Sleep(100);
                Screen = Phone.Screen();
            }

            if (field == null)
            {
                throw new InvalidOperationException($"No field for '{label}' on the screen:\n{Screen}");
            }

            return Screen = Phone.Type(int.Parse(Regex.Match(field, @"^\[(\d+)\]").Groups[1].Value), value);
        }

        private string Field(string label)
        {
            var lines = Screen.Split('\n').ToList();
            var at = lines.FindIndex(l => l.Trim() == label);
            at = at >= 0 ? at : lines.FindIndex(l => l.Contains(label));
            return at < 0 ? null : lines.Skip(at).FirstOrDefault(l => Regex.IsMatch(l, @"^\[\d+\] (veld:|.*: )"));
        }

        /// <summary>Reads the screen again until it shows text: work after a delay (Task.Delay) comes after the phone went idle.</summary>
        public string WaitFor(string text, int seconds = 10)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!Screen.Contains(text) && DateTime.UtcNow < deadline)
            {
                System.Threading.Thread.Sleep(100);
                Screen = Phone.Screen();
            }

            return Screen;
        }

        public void EnterPin(string pin)
        {
            foreach (var digit in pin)
            {
                Tap($"({digit})");
            }
        }

        /// <summary>Answers the open file, gallery or camera picker with a file of this machine.</summary>
        public string Pick(string path) => Screen = Phone.Pick(path);

        /// <summary>Another app shares a file with the app through an intent with this action.</summary>
        public string Share(string action, string path) => Screen = Phone.Share(action, path);

        public void Dispose()
        {
            try
            {
                _backend.Kill(true);
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>What the backend printed (e.g. "Mail to ...: subject" for each mail it sends).</summary>
        public string BackendOutput
        {
            get
            {
                lock (_backendOutput)
                {
                    return _backendOutput.ToString();
                }
            }
        }

        /// <summary>The backend's own data file, e.g. to write a changed copy for Start(dataFile).</summary>
        public static string BackendDataFile => Path.Combine(Path.GetDirectoryName(BackendDll()), "data.json");

        private static string BackendDll()
        {
            var output = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            var root = output;
            while (!File.Exists(Path.Combine(root, "SOLTALIX.App.sln")))
            {
                root = Path.GetDirectoryName(root);
            }

            // tests/SOLTALIX.App.Tests/bin/<Configuration>/<TargetFramework>
            var configuration = Path.GetFileName(Path.GetDirectoryName(output));
            return Path.Combine(root, "stubs", "Backend", "bin", configuration, Path.GetFileName(output), "Backend.dll");
        }

        private static Process StartBackend(string dataFile, StringBuilder output, out string apiUrl)
        {
            var data = dataFile == null ? string.Empty : $" --data \"{dataFile}\"";
            var backend = Process.Start(new ProcessStartInfo("dotnet", $"\"{BackendDll()}\" --port 0{data}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            var first = backend.StandardOutput.ReadLine() ?? throw new InvalidOperationException("The backend did not start");
            apiUrl = Regex.Match(first, @"http://\S+").Value;
            // A thread of its own: a pool thread blocked on the pipe would slow the app's pool work.
            _ = Task.Factory.StartNew(() =>
            {
                string line;
                while ((line = backend.StandardOutput.ReadLine()) != null)
                {
                    lock (output)
                    {
                        output.AppendLine(line);
                    }
                }
            }, TaskCreationOptions.LongRunning);
            return backend;
        }
    }
}
