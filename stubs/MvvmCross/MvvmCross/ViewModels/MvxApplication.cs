// Stands in for MvvmCross: the app class that fills the IoC container, and the start of the first screen.
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Registers TMvxAppStart as IMvxAppStart; it is built, by constructor injection, when
        /// first resolved.
        /// </summary>
        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
        }
    }

    public interface IMvxAppStart
    {
        Task StartAsync(object hint = null);
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        protected IMvxApplication Application { get; }

        protected IMvxNavigationService NavigationService { get; }

        public async Task StartAsync(object hint = null)
        {
            var applicationHint = await ApplicationStartup(hint);
            await NavigateToFirstViewModel(applicationHint);
        }

        /// <summary>
        /// Work before the first screen; its result is the hint handed to NavigateToFirstViewModel.
        /// </summary>
        protected virtual Task<object> ApplicationStartup(object hint = null)
        {
            return Task.FromResult(hint);
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
