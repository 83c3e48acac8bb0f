/*
 * Tracks whether the app is in the foreground, based on the start, resume and sleep lifecycle
 * callbacks.
 */
using SOLTALIX.App.Core.Services.Interfaces;
using MvvmCross;

namespace SOLTALIX.App.Core.Services
{
    public class AppLifeCycleService : IAppLifeCycleService
    {
        /// <summary>
        /// Stays false until HandleOnAppStart or HandleOnAppResume is called.
        /// </summary>
        public bool InForeground { get; private set; }

        public void HandleOnAppSleep()
        {
            InForeground = false;
        }

        public void HandleOnAppResume()
        {
            InForeground = true;
        }

        public void HandleOnAppStart()
        {
            InForeground = true;
        }
    }
}
