using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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

        private AppUnderTest(Process backend, StringBuilder backendOutput, string apiUrl, Phone phone)
        {
            _backend = backend;
            _backendOutput = backendOutput;
            ApiUrl = apiUrl;
            Phone = phone;
            Screen = phone.Screen();
        }

        public Phone Phone { get; private set; }

        /// <summary>The backend's address, e.g. http://127.0.0.1:1234/api/.</summary>
        public string ApiUrl { get; }

        /// <summary>What the backend printed so far (e.g. the mails it sent).</summary>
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

        /// <summary>The screen after the last step.</summary>
        public string Screen { get; private set; }

        /// <summary>Starts a fresh backend (with extra arguments, e.g. "--data FILE") and the app on a fresh phone.</summary>
        public static AppUnderTest Start(string backendArguments = "")
        {
            var output = new StringBuilder();
            var backend = StartBackend(backendArguments, output, out var apiUrl);
            try
            {
                return new AppUnderTest(backend, output, apiUrl, Phone.Start(typeof(SOLTALIX.App.Droid.MainActivity).Assembly, apiUrl));
            }
            catch
            {
                backend.Kill(true);
                throw;
            }
        }

        /// <summary>The app is closed and started again on the same data folder, against the same backend.</summary>
        public string Restart()
        {
            Phone = Phone.Start(typeof(SOLTALIX.App.Droid.MainActivity).Assembly, ApiUrl, Phone.DataDir);
            return Screen = Phone.Screen();
        }

        /// <summary>Starts the app and goes through login, PIN, walkthrough and administratie to the dashboard.</summary>
        public static AppUnderTest LoggedIn(string administratie = "Demo Handel B.V.", string backendArguments = "")
        {
            var app = Start(backendArguments);
            app.Type("Gebruikersnaam", User);
            app.Type("Wachtwoord", Password);
            app.Tap("(Inloggen)");
            app.EnterPin(Pin);
            app.EnterPin(Pin);
            app.Tap("(Sluiten)");
            app.Tap(administratie);
            return app;
        }

        /// <summary>The number of the first actionable line that contains text.</summary>
        public int Line(string text)
        {
            var line = Screen.Split('\n').FirstOrDefault(l => Regex.IsMatch(l, @"^\[\d+\]") && l.Contains(text))
                ?? throw new InvalidOperationException($"No line with '{text}' on the screen:\n{Screen}");
            return int.Parse(Regex.Match(line, @"^\[(\d+)\]").Groups[1].Value);
        }

        public string Tap(string text) => Screen = Phone.Tap(Line(text));

        public string Back() => Screen = Phone.Back();

        /// <summary>The screen after a wait, for what the app does after a delay of its own.</summary>
        public string After(TimeSpan wait)
        {
            System.Threading.Thread.Sleep(wait);
            return Screen = Phone.Screen();
        }

        /// <summary>Types into the field that follows the label (or holds the placeholder) text.</summary>
        public string Type(string label, string value)
        {
            var lines = Screen.Split('\n').ToList();
            var at = lines.FindIndex(l => l.Contains(label));
            var field = lines.Skip(at).First(l => Regex.IsMatch(l, @"^\[\d+\] (veld:|.*: )"));
            return Screen = Phone.Type(int.Parse(Regex.Match(field, @"^\[(\d+)\]").Groups[1].Value), value);
        }

        public void EnterPin(string pin)
        {
            foreach (var digit in pin)
            {
                Tap($"({digit})");
            }
        }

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

        /// <summary>A copy of the backend's starting data (stubs/Backend/data.json) with a change, for Start("--data FILE").</summary>
        public static string DataFile(Action<System.Text.Json.Nodes.JsonNode> change)
        {
            var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(Root, "stubs", "Backend", "data.json")));
            change(data);
            var file = Path.Combine(Path.GetTempPath(), $"soltalix-data-{Guid.NewGuid():N}.json");
            File.WriteAllText(file, data.ToJsonString());
            return file;
        }

        /// <summary>The repository's root folder (where SOLTALIX.App.sln is).</summary>
        public static string Root
        {
            get
            {
                var root = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(root, "SOLTALIX.App.sln")))
                {
                    root = Path.GetDirectoryName(root);
                }

                return root;
            }
        }

        private static Process StartBackend(string arguments, StringBuilder output, out string apiUrl)
        {
            var bin = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

            // tests/SOLTALIX.App.Tests/bin/<Configuration>/<TargetFramework>
            var configuration = Path.GetFileName(Path.GetDirectoryName(bin));
            var dll = Path.Combine(Root, "stubs", "Backend", "bin", configuration, Path.GetFileName(bin), "Backend.dll");
            var backend = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --port 0 {arguments}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            var started = new System.Threading.Tasks.TaskCompletionSource<string>();
            backend.OutputDataReceived += (s, e) =>
            {
                started.TrySetResult(e.Data);
                lock (output)
                {
                    output.AppendLine(e.Data);
                }
            };
            backend.BeginOutputReadLine();
            var first = started.Task.GetAwaiter().GetResult() ?? throw new InvalidOperationException("The backend did not start");
            apiUrl = Regex.Match(first, @"http://\S+").Value;
            return backend;
        }
    }
}
