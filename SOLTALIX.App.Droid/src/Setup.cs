/*
 * Sets up the Android side of the MvvmCross Forms app. InitializePlatformServices first selects
 * the API environment and then registers the Android implementations of Core's service interfaces
 * in the IoC container. InitializeLastChance runs after registration and hooks the LogCat provider
 * into the log service. CreateFormsPagePresenter swaps in the app's own page presenter.
 */
using System;
using MvvmCross;
using MvvmCross.Forms.Platforms.Android.Core;
using MvvmCross.Forms.Presenters;
using MvvmCross.IoC;
using MvvmCross.Plugin.ResourceLoader;
using MvvmCross.Plugin.ResourceLoader.Platforms.Android;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Models;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Logging.LogProviders;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.Wrappers;
using SOLTALIX.App.Core.Wrappers.Biometric.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Core.Ui.Presenters;
using SOLTALIX.App.Droid.Analytics;
using SOLTALIX.App.Droid.LogProviders;
using SOLTALIX.App.Droid.Platform;

namespace SOLTALIX.App.Droid
{
    /// <summary>
    /// MvvmCross start-up for Android: the environment, the plugins and the Android
    /// implementations of Core's platform interfaces, then Core's App and the Forms App with
    /// EbFormsPagePresenter.
    /// </summary>
    public class Setup : MvxFormsAndroidSetup<Core.App, Core.Ui.App>
    {
        /// <summary>The API address this run uses instead of the built-in ones.</summary>
        public const string ApiUrlVariable = "SOLTALIX_API_URL";

        protected override void InitializePlatformServices(IMvxIoCProvider ioc)
        {
            // The environment is chosen before any service is registered.
            SelectEnvironment();

            // Plugins: the texts are JSON files (JsonLocalization) in the app's assets (ResourceLoader).
            ioc.RegisterSingleton<IMvxResourceLoader>(new MvxAndroidResourceLoader());

            // RegisterType builds a new instance on every resolve.
            ioc.RegisterType<IFileProvider, FileProvider>();
            ioc.RegisterType<IPhotoProvider, PhotoProvider>();
            ioc.RegisterType<IPdfBuilder, AndroidPdfBuilder>();
            ioc.RegisterType<IPrintProvider, PrintProvider>();
            // Only one NotificationManager exists; it is built on first resolve.
            ioc.LazyConstructAndRegisterSingleton<INotificationManager, NotificationManager>();
            ioc.RegisterType<IFirebasePushProvider, FirebasePushProvider>();
            ioc.RegisterType<IFirebaseAnalyticsService, FirebaseAnalyticsService>();
            ioc.RegisterType<IAppReviewProvider, AppReviewProvider>();
            ioc.RegisterType<INativeHandlerProvider, NativeHandlerProvider>();
            ioc.RegisterType<ISnackbar, SnackbarWrapper>();
            ioc.RegisterType<ICKEditorResolver, CKEditorResolver>();
            // The plugin's current instance is registered, so every resolve returns that same
            // object.
            ioc.RegisterSingleton<IFingerprint>(CrossFingerprint.Current);
            ioc.RegisterType<IBiometricAuthenticationWrapper, BiometricAuthenticationWrapper>();
            ioc.RegisterType<ILogProvider, LogCatLogProvider>();
            ioc.RegisterType<IDatabaseLogProvider, DatabaseLogProvider>();
            ioc.RegisterType<ISecureStorageWrapper, SecureStorageWrapper>();
            ioc.RegisterType<IRichTextEditorWrapper, RichTextEditorWrapper>();
        }

        protected override void InitializeLastChance(IMvxIoCProvider ioc)
        {
            // Resolves the LogCat provider registered above and passes it to the log service.
            ioc.Resolve<ILogService>().RegisterLogProviders(true, ioc.Resolve<ILogProvider>());
        }

        protected override MvxFormsPagePresenter CreateFormsPagePresenter(IMvxFormsViewPresenter viewPresenter)
        {
            return new EbFormsPagePresenter(viewPresenter);
        }

        /// <summary>
        /// With SOLTALIX_API_URL set, Local points at that address; else Production.
        /// </summary>
        private static void SelectEnvironment()
        {
            // An unset or empty variable selects Production.
            var apiUrl = Environment.GetEnvironmentVariable(ApiUrlVariable);
            if (string.IsNullOrEmpty(apiUrl))
            {
                Endpoints.SetEnvironment(EnvironmentType.Production);
                return;
            }

            // All trailing slashes are trimmed and exactly one is added back, so an address ending
            // in "/", "//" or no slash gives the same base.
            EnvironmentConfigurations.Local = new EnvironmentConfiguration(EnvironmentType.Local, apiUrl.TrimEnd('/') + "/");
            Endpoints.SetEnvironment(EnvironmentType.Local);
        }
    }
}
