// Stand-in for the Android parts of MvvmCross.Forms and the ResourceLoader plugin: the setup
// base over the platform-neutral MvxFormsSetup, the activity that runs it and shows the Forms
// application, and the resource loader that reads the app's assets.
using System;
using System.IO;
using System.Linq;
using Android.OS;
using Android.Runtime;
using MvvmCross.Forms.Core;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Plugin.ResourceLoader;
using MvvmCross.ViewModels;
using Xamarin.Forms.Platform.Android;

namespace MvvmCross.Plugin.ResourceLoader.Platforms.Android
{
    /// <summary>Reads resource files from the app's Assets folder.</summary>
    public class MvxAndroidResourceLoader : IMvxResourceLoader
    {
        public string GetTextResource(string resourcePath)
        {
            using (var reader = new StreamReader(global::Android.App.Application.Context.Assets.Open(resourcePath)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

namespace MvvmCross.Forms.Platforms.Android.Core
{
    public interface IMvxFormsAndroidSetup
    {
        Xamarin.Forms.Application FormsApplication { get; }

        void Initialize();

        System.Threading.Tasks.Task StartAsync(object hint = null);
    }

    /// <summary>The app's Android setup derives from this; the activity finds it by type.</summary>
    public abstract class MvxFormsAndroidSetup<TApp, TFormsApplication> : MvxFormsSetup<TApp, TFormsApplication>, IMvxFormsAndroidSetup
        where TApp : class, IMvxApplication
        where TFormsApplication : Xamarin.Forms.Application
    {
        Xamarin.Forms.Application IMvxFormsAndroidSetup.FormsApplication => FormsApplication;
    }
}

namespace MvvmCross.Forms.Platforms.Android.Views
{
    using MvvmCross.Forms.Platforms.Android.Core;

    /// <summary>
    /// Runs the app's setup once per app process (the setup class is found in the activity's
    /// assembly), initializes Xamarin.Forms, loads the Forms application and runs the app start.
    /// </summary>
    public class MvxFormsAppCompatActivity : FormsAppCompatActivity
    {
        private static (global::Android.App.Application App, IMvxFormsAndroidSetup Setup) _current;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Xamarin.Forms.Forms.Init(this, bundle);
            var firstRun = _current.App != AndroidDevice.Application || _current.Setup == null;
            if (firstRun)
            {
                var type = GetType().Assembly.GetTypes().FirstOrDefault(t => typeof(IMvxFormsAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract)
                    ?? throw new InvalidOperationException("No setup class derived from MvxFormsAndroidSetup in " + GetType().Assembly.GetName().Name);
                var setup = (IMvxFormsAndroidSetup)Activator.CreateInstance(type);
                setup.Initialize();
                _current = (AndroidDevice.Application, setup);
            }

            LoadApplication(_current.Setup.FormsApplication);
            if (firstRun)
            {
                _current.Setup.StartAsync().ContinueWith(t => MvxLog.Error("App start failed", t.Exception), System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            }
        }
    }
}
