/*
 * Registers the app's components with the MvvmCross IoC container and sets AppStart as the start
 * logic. Initialize works in a fixed order: base setup, text providers, platform wrappers, API
 * clients, then DAOs, services, presentations and singletons, and last the custom app start. Most
 * registrations are transient, so each resolve gives a new instance. A few singletons are built
 * during registration itself, so whatever their constructors need must be registered earlier in
 * this order. The extension methods on EbIoCProvider share no state except the container they
 * fill.
 */
using System.Reflection;
using AutoMapper;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.DataAccess;
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Extensions;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.JsonLocalization;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.Logging;
using SOLTALIX.App.Core.Logging.LogProviders;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Services;
using SOLTALIX.App.Core.Wrappers;
using SOLTALIX.App.Core.Clients;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.UserAnalytics;
using Acr.UserDialogs;
using SOLTALIX.App.Core.TextProviders.Interfaces;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.Presentation;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Presentation.OpenPosten;
using SOLTALIX.App.Core.Presentation.Relaties;
using MvvmCross.Navigation;

namespace SOLTALIX.App.Core
{
    /// <summary>
    /// MvvmCross application class; the framework calls Initialize during setup, before the app
    /// start performs its first navigation.
    /// </summary>
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            base.Initialize();

            InitializeText();

            // Wrappers and clients come before RegisterAppDependencies because that method builds
            // some singletons at once with ConstructAndRegisterSingleton. That resolves their
            // constructor parameters on the spot, so an interface registered later would not be
            // found.
            Mvx.IoCProvider.RegisterAppWrappers();
            Mvx.IoCProvider.RegisterAppClients();
            Mvx.IoCProvider.RegisterAppDependencies();

            // Registered last because MvvmCross builds AppStart from the container, and its
            // IMvxNavigationService and IUserService parameters must already be registered above.
            RegisterCustomAppStart<AppStart>();
        }

        private void InitializeText()
        {
            var textProviderBuilder = new TextProviderBuilder();
            // The builder and its TextProvider are registered as single shared instances, so text
            // loaded through the builder is what every IMvxTextProvider consumer reads.
            Mvx.IoCProvider.RegisterSingleton<IMvxTextProviderBuilder>(textProviderBuilder);
            Mvx.IoCProvider.RegisterSingleton<IMvxTextProvider>(textProviderBuilder.TextProvider);
            // Factory registration: each resolve of ISharedTextProvider creates a new
            // SharedTextProvider for the "SOLTALIX.App" name.
            Mvx.IoCProvider.RegisterType<ISharedTextProvider>(() => new SharedTextProvider("SOLTALIX.App"));

            UserDialogExtensions.ConfigureDefaultTexts();
        }
    }

    /// <summary>
    /// Groups of container registrations as extension methods; RegisterAppDependencies also calls
    /// RegisterSingletonServices, so App.Initialize calls only three of them directly.
    /// </summary>
    public static class EbIoCProvider
    {
        public static void RegisterAppDependencies(this IMvxIoCProvider ioCProvider)
        {
            // Singleton factory: UserDialogs.Instance is read on the first resolve, and that same
            // object is returned afterwards.
            ioCProvider.RegisterSingleton(() => UserDialogs.Instance);

            //IMapper
            var configuration = new MapperConfiguration(cfg =>
                cfg.AddMaps(new[] { Assembly.GetAssembly(typeof(App)) }));
            // The AutoMapper configuration is built once here by scanning the App assembly for
            // mapping profiles. Each resolve of IMapper then creates a new mapper from that one
            // shared configuration.
            Mvx.IoCProvider.RegisterType(() => configuration.CreateMapper());

            //LOGGING PROVIDER
            ioCProvider.RegisterType<IAppCenterLogProvider, AppCenterLogProvider>();

            //LITEDB
            ioCProvider.RegisterType(() => LiteDbConstants.DefaultConfig);
            // The database wrapper is a lazy singleton, built on its first resolve, so every
            // consumer that resolves ILiteDbInstance gets the same object. Its config, registered
            // just above as a factory, has DefaultConfig read again on each resolve.
            ioCProvider.LazyConstructAndRegisterSingleton<ILiteDbInstance, LiteDbInstance>();
            // Each DAO is transient: every resolve returns a new object, and any state worth
            // keeping has to live in something shared, such as the database instance.
            ioCProvider.RegisterType<IAdministratieDao, AdministratieDao>();
            ioCProvider.RegisterType<IApiVersionDao, ApiVersionDao>();
            ioCProvider.RegisterType<IAppDao, AppDao>();
            ioCProvider.RegisterType<IBalansDao, BalansDao>();
            ioCProvider.RegisterType<IBestandenDao, BestandenDao>();
            ioCProvider.RegisterType<IDashboardDao, DashboardDao>();
            ioCProvider.RegisterType<IFileDao, FileDao>();
            ioCProvider.RegisterType<IOpenPostenDao, OpenPostenDao>();
            ioCProvider.RegisterType<IPagingInformationDao, PagingInformationDao>();
            ioCProvider.RegisterType<IUrenDao, UrenDao>();
            ioCProvider.RegisterType<IUserDao, UserDao>();
            ioCProvider.RegisterType<IWinstEnVerliesOverzichtDao, WinstEnVerliesOverzichtDao>();
            ioCProvider.RegisterType<ISaldoDao, SaldoDao>();
            //INFO: Wanneer je een nieuwe toevoegt de LiteDbInstance aanpassen!
            ioCProvider.RegisterType<ILogDao, LogDao>();
            ioCProvider.RegisterType<IRelatiesDao, RelatiesDao>();
            ioCProvider.RegisterType<ICustomFieldsDao, CustomFieldsDao>();
            ioCProvider.RegisterType<ISettingsDao, SettingsDao>();
            ioCProvider.RegisterType<IFilterDao, FilterDao>();
            ioCProvider.RegisterType<IPickerItemDao, PickerItemDao>();
            ioCProvider.RegisterType<ILedenDao, LedenDao>();
            ioCProvider.RegisterType<IFacturenDao, FacturenDao>();
            ioCProvider.RegisterType<IEenhedenDao, EenhedenDao>();
            ioCProvider.RegisterType<IBtwCodesDao, BtwCodesDao>();
            ioCProvider.RegisterType<IEmailFactuurDao, EmailFactuurDao>();
            ioCProvider.RegisterType<IMutatiesDao, MutatiesDao>();
            ioCProvider.RegisterType<IOffertesDao, OffertesDao>();

            //SERVICES
            ioCProvider.RegisterType<IActiviteitenService, ActiviteitenService>();
            // Services are transient as well, so a service cannot keep data in its own fields from
            // one resolve to the next.
            ioCProvider.RegisterType<IAdministratieService, AdministratieService>();
            ioCProvider.RegisterType<IAnalyticsService, AnalyticsService>();
            ioCProvider.RegisterType<IApiVersionService, ApiVersionService>();
            ioCProvider.RegisterType<IAppStateService, AppStateService>();
            ioCProvider.RegisterType<IAuthService, AuthService>();
            ioCProvider.RegisterType<IBalansService, BalansService>();
            ioCProvider.RegisterType<IBestandenService, BestandenService>();
            ioCProvider.RegisterType<IBiometricAuthenticationService, BiometricAuthenticationService>();
            ioCProvider.RegisterType<IDashboardService, DashboardService>();
            ioCProvider.RegisterType<IOpenPostenService, OpenPostenService>();
            ioCProvider.RegisterType<IProjectService, ProjectService>();
            ioCProvider.RegisterType<IUrenService, UrenService>();
            ioCProvider.RegisterType<IWinstEnVerliesService, WinstEnVerliesService>();
            ioCProvider.RegisterType<IGrootboekService, GrootboekService>();
            ioCProvider.RegisterType<ISaldoService, SaldoService>();
            ioCProvider.RegisterType<IRelatieService, RelatieService>();
            ioCProvider.RegisterType<IProjectService, ProjectService>();
            ioCProvider.RegisterType<IFilterService, FilterService>();
            ioCProvider.RegisterType<IWalkthroughService, WalkthroughService>();
            ioCProvider.RegisterType<ISettingsService, SettingsService>();
            ioCProvider.RegisterType<IKostenplaatsService, KostenplaatsService>();
            ioCProvider.RegisterType<IPickerItemService, PickerItemService>();
            ioCProvider.RegisterType<ILedenService, LedenService>();
            ioCProvider.RegisterType<ICustomFieldService, CustomFieldService>();
            ioCProvider.RegisterType<IValidationService, ValidationService>();
            ioCProvider.RegisterType<IFacturenService, FacturenService>();
            ioCProvider.RegisterType<IEenhedenService, EenhedenService>();
            ioCProvider.RegisterType<IArtikelenService, ArtikelenService>();
            ioCProvider.RegisterType<IBtwCodesService, BtwCodesService>();
            ioCProvider.RegisterType<IStandaardFacturenService, StandaardFacturenService>();
            ioCProvider.RegisterType<IEmailSjablonenService, EmailSjablonenService>();
            ioCProvider.RegisterType<IFeedbackService, FeedbackService>();
            ioCProvider.RegisterType<IMutatiesService, MutatiesService>();
            ioCProvider.RegisterType<IOffertesService, OffertesService>();
            ioCProvider.RegisterType<IAbonnementenService, AbonnementenService>();

            //PRESENTATION LAYER
            ioCProvider.RegisterType<IGrootboekPresentation, GrootboekPresentation>();

            // Lazy singleton whose factory receives the resolved loader, user service and log
            // service; only the loader is passed on to ZaldeLixNavigationService, with null as its
            // first argument.
            ioCProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, IMvxViewModelLoader, IUserService, ILogService>((loader, userService, logService) =>
                new ZaldeLixNavigationService(null, loader));

            // From here on, instances are constructed right away and their constructor
            // dependencies are resolved now. LogService is built first among them, so any
            // following constructor that takes ILogService finds it registered. The lazy
            // navigation factory above also resolves ILogService only at first use, after this
            // line has run.
            ioCProvider.ConstructAndRegisterSingleton<ILogService, LogService>();

            ioCProvider.ConstructAndRegisterSingleton<ISecureStorage, SecureStorage>();
            // UserService is built after SecureStorage, so a constructor parameter of type
            // ISecureStorage resolves to the singleton just registered.
            ioCProvider.ConstructAndRegisterSingleton<IUserService, UserService>();
            ioCProvider.ConstructAndRegisterSingleton<IAppLifeCycleService, AppLifeCycleService>();

            //INFO: van dependency moet lazyInit + singleton true zijn
            ioCProvider.LazyConstructAndRegisterSingleton<IConnectivityService, ConnectivityService>();

            // Presentations are registered last; as lazy singletons they are not built until first
            // resolve, and by then the services they use are registered.
            ioCProvider.RegisterSingletonServices();
        }

        /// <summary>
        /// Presentation objects are lazy singletons: each is created on first resolve, and the same
        /// instance is then handed to every consumer, so any state it holds is shared for the
        /// container's lifetime. IGrootboekPresentation differs, being registered as transient in
        /// RegisterAppDependencies.
        /// </summary>
        public static void RegisterSingletonServices(this IMvxIoCProvider ioCProvider)
        {
            
            ioCProvider.LazyConstructAndRegisterSingleton<IUrenPresentation, UrenPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IBalansPresentation, BalansPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IBestandenPresentation, BestandenPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IDashboardPresentation, DashboardPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IOpenPostenPresentation, OpenPostenPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IWinstEnVerliesMaandOverzichtPresentation, WinstEnVerliesMaandOverzichtPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IWinstEnVerliesOverzichtPresentation, WinstEnVerliesOverzichtPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<ISaldoBetalingsMiddelenPresentation, SaldoBetalingsMiddelenPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IRelatiePresentation, RelatiePresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<ILedenPresentation, LedenPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IFacturenPresentation, FacturenPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IMutatiePresentation, MutatiePresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IOffertesPresentation, OffertesPresentation>();
            ioCProvider.LazyConstructAndRegisterSingleton<IOpenPostenSelectionPresentation, OpenPostenSelectionPresentation>();
        }

        /// <summary>
        /// Every API client is transient, so each resolve builds a new client object.
        /// </summary>
        public static void RegisterAppClients(this IMvxIoCProvider ioCProvider)
        {
            ioCProvider.RegisterType<IActiviteitenClient, ActiviteitenClient>();
            ioCProvider.RegisterType<IAdministratieClient, AdministratieClient>();
            ioCProvider.RegisterType<IApiVersionClient, ApiVersionClient>();
            ioCProvider.RegisterType<IAuthClient, AuthClient>();
            ioCProvider.RegisterType<IBalansClient, BalansClient>();
            ioCProvider.RegisterType<IBestandenClient, BestandenClient>();
            ioCProvider.RegisterType<IDashboardClient, DashboardClient>();
            ioCProvider.RegisterType<IOpenPostenClient, OpenPostenClient>();
            ioCProvider.RegisterType<IProjectenClient, ProjectenClient>();
            ioCProvider.RegisterType<IUrenClient, UrenClient>();
            ioCProvider.RegisterType<IWinstEnVerliesClient, WinstEnVerliesClient>();
            ioCProvider.RegisterType<IGrootboekClient, GrootboekClient>();
            ioCProvider.RegisterType<ISaldoClient, SaldoClient>();
            ioCProvider.RegisterType<IRelatiesClient, RelatiesClient>();
            ioCProvider.RegisterType<IProjectenClient, ProjectenClient>();
            ioCProvider.RegisterType<ISettingsClient, SettingsClient>();
            ioCProvider.RegisterType<IKostenplaatsenClient, KostenplaatsenClient>();
            ioCProvider.RegisterType<IPickerItemClient, PickerItemClient>();
            ioCProvider.RegisterType<ILedenClient, LedenClient>();
            ioCProvider.RegisterType<IValidationClient, ValidationClient>();
            ioCProvider.RegisterType<IFacturenClient, FacturenClient>();
            ioCProvider.RegisterType<IEenhedenClient, EenhedenClient>();
            ioCProvider.RegisterType<IArtikelenClient, ArtikelenClient>();
            ioCProvider.RegisterType<IBtwCodesClient, BtwCodesClient>();
            ioCProvider.RegisterType<IStandaardFacturenClient, StandaardFacturenClient>();
            ioCProvider.RegisterType<IEmailSjablonenClient, EmailSjablonenClient>();
            ioCProvider.RegisterType<IFeedbackClient, FeedbackClient>();
            ioCProvider.RegisterType<IMutatiesClient, MutatiesClient>();
            ioCProvider.RegisterType<IOffertesClient, OffertesClient>();
            ioCProvider.RegisterType<IAbonnementenClient, AbonnementenClient>();
        }
        
        /// <summary>
        /// Wrappers are transient; those such as AppInfoWrapper and DateTimeWrapper keep no fields,
        /// so a new instance per resolve behaves the same as a shared one.
        /// </summary>
        public static void RegisterAppWrappers(this IMvxIoCProvider ioCProvider)
        {
            ioCProvider.RegisterType<IAppInfo, AppInfoWrapper>();
            ioCProvider.RegisterType<IDeviceInfo, DeviceInfoWrapper>();
            ioCProvider.RegisterType<IFileSystem, FileSystemWrapper>();
            ioCProvider.RegisterType<ILauncher, LauncherWrapper>();
            ioCProvider.RegisterType<IPermissions, PermissionsWrapper>();
            ioCProvider.RegisterType<IPreferences, PreferencesWrapper>();
            ioCProvider.RegisterType<ISecureStorageWrapper, SecureStorageWrapper>();
            ioCProvider.RegisterType<IConnectivity, ConnectivityWrapper>();
            ioCProvider.RegisterType<IResourceProvider, AssemblyResourceWrapper>();
            ioCProvider.RegisterType<IDateTimeWrapper, DateTimeWrapper>();
        }
    }
}
