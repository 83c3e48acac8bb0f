/*
 * Reports an ANR from the watchdog with the database log provider's logs serialized to JSON. If
 * gathering or sending them throws, both the thrown exception and the ANR error go straight to
 * AppCenter Crashes.
 */
using System;
using SOLTALIX.App.Core.Logging.Interfaces;
using MvvmCross;
using Newtonsoft.Json;
using Xamarin.ANRWatchDog;
using Crashes = Microsoft.AppCenter.Crashes.Crashes;

namespace SOLTALIX.App.Droid.Analytics
{
	public class ANRLoggingListener : ANRWatchDog.IANRListener
	{
		public void OnAppNotResponding(ANRError error)
		{
			try
			{
				var logProvider = Mvx.IoCProvider.Resolve<IDatabaseLogProvider>();
				var jsonLogs = JsonConvert.SerializeObject(logProvider.GetLogs());
				logProvider.Enable();
                
                Mvx.IoCProvider.Resolve<IAppCenterLogProvider>().Error("ANR Detected", jsonLogs, error);
			}
			catch(Exception e)
			{
                // This fallback means the ANR is recorded even when the log providers fail.
                Crashes.TrackError(e);
                Crashes.TrackError(error);
			}
        }
	}
}
