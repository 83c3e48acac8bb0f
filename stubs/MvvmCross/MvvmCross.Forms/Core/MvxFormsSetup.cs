// Stands in for MvvmCross.Forms: the platform-neutral part of the start-up a platform setup derives from.
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Forms.Presenters;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Core
{
    /// <summary>
    /// Initialize: a fresh IoC container with the framework services, the platform's services
    /// (InitializePlatformServices), TApp made and initialized, InitializeLastChance, the Forms
    /// application made, and the presenter made (CreateFormsPagePresenter) and registered as
    /// IMvxViewPresenter. Xamarin.Forms must be initialized before. StartAsync then runs the
    /// IMvxAppStart that the app registered, once the platform shows FormsApplication.
    /// </summary>
    public abstract class MvxFormsSetup<TApp, TFormsApplication>
        where TApp : class, IMvxApplication
        where TFormsApplication : Application
    {
        public TFormsApplication FormsApplication { get; private set; }

        public virtual void Initialize()
        {
            var ioc = Mvx.IoCProvider = new MvxIoCContainer();
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxFormsMainThreadAsyncDispatcher());
            ioc.RegisterType<IMvxViewModelLoader, MvxViewModelLoader>();
            ioc.RegisterSingleton<IMvxNavigationService>(() => new MvxNavigationService(null, ioc.Resolve<IMvxViewModelLoader>()));
            InitializePlatformServices(ioc);

            var app = ioc.IoCConstruct<TApp>();
            ioc.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();
            InitializeLastChance(ioc);

            FormsApplication = CreateFormsApplication();
            ioc.RegisterSingleton<IMvxViewPresenter>(CreateFormsPagePresenter(new MvxFormsViewPresenter(FormsApplication)));
        }

        public virtual Task StartAsync(object hint = null)
        {
            return Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync(hint);
        }

        /// <summary>
        /// Registers plugins (the IMvxResourceLoader for the texts) and platform services, before the
        /// app's own registrations.
        /// </summary>
        protected virtual void InitializePlatformServices(IMvxIoCProvider ioc)
        {
        }

        /// <summary>
        /// Registrations that must replace the app's own.
        /// </summary>
        protected virtual void InitializeLastChance(IMvxIoCProvider ioc)
        {
        }

        protected virtual TFormsApplication CreateFormsApplication()
        {
            return Mvx.IoCProvider.IoCConstruct<TFormsApplication>();
        }

        protected virtual MvxFormsPagePresenter CreateFormsPagePresenter(IMvxFormsViewPresenter viewPresenter)
        {
            return new MvxFormsPagePresenter(viewPresenter);
        }
    }
}
