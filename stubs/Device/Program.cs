// Plays the phone on a terminal: starts the app, prints each screen, reads commands from stdin
// (tap N, type N text, back, pick PATH, sleep, resume, quit). Options: --api URL (else SOLTALIX_API_URL),
// --data DIR (else a fresh temp folder), --app ASSEMBLY (else SOLTALIX.App.Droid).
using System;
using System.IO;
using System.Reflection;

namespace DeviceHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string api = Environment.GetEnvironmentVariable("SOLTALIX_API_URL"), data = null, app = "SOLTALIX.App.Droid";
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--api":
                        api = args[i + 1];
                        break;
                    case "--data":
                        data = args[i + 1];
                        break;
                    case "--app":
                        app = args[i + 1];
                        break;
                }
            }

            // The app's own console output goes to stderr, so stdout holds only the screens.
            var screenOut = Console.Out;
            Console.SetOut(Console.Error);
            var assembly = File.Exists(app) ? Assembly.LoadFrom(Path.GetFullPath(app)) : Assembly.Load(app);
            var phone = Phone.Start(assembly, api, data);
            screenOut.WriteLine(phone.Screen());
            string line;
            while ((line = Console.In.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                {
                    screenOut.WriteLine(phone.Run(line));
                }
            }

            return 0;
        }
    }
}
