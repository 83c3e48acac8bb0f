/*
 * Bootstraps the Xamarin.Forms application. The constructor registers the Syncfusion license,
 * points the PDF viewer at embedded resource strings and fixes the UI culture before the XAML
 * loads. The lifecycle overrides forward start, sleep and resume to services resolved from the
 * MvvmCross IoC container. Crash reports get session attachments from a log provider. On sleep and
 * resume the dashboard's TijdregistratieWidget stops or restarts its UI updates, but only when a
 * dashboard presentation is registered and initialized.
 */
using SOLTALIX.App.Core.Observables.Widgets;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Ui.Presenters;
using SOLTALIX.App.Core.Utils;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using MvvmCross.Forms.Views;
using Syncfusion.Licensing;
using Syncfusion.SfPdfViewer.XForms;
using System;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui
{
    public partial class App : Application
    {
        public App()
        {
            // Runs first, so the license is registered before InitializeComponent builds any
            // Syncfusion controls.
            SyncfusionLicenseProvider.RegisterLicense("<syncfusion-license-key>");
            PdfViewerResourceManager.Manager = new System.Resources.ResourceManager("SOLTALIX.App.Core.Ui.Resources.Syncfusion.Syncfusion.SfPdfViewer.XForms",
                GetType().Assembly);
            // Set before InitializeComponent so that resources looked up while the XAML loads use
            // nl-NL. It affects only the current thread.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("nl-NL");
            InitializeComponent();

        }
        protected override void OnStart()
        {
            // Assigned before AppCenter.Start so the callback is in place by the time Crashes
            // begins handling reports.
            Crashes.GetErrorAttachments = (report) =>
            {
                return GetSessionInfo();
            };
            //Register application for usage reporting and crash report collection
            AppCenter.Start("android=<android-app-secret>;" +
                              "ios=<ios-app-secret>;",
                              typeof(Analytics), typeof(Crashes));
            //Notify the lifecycle service that the app has started
            Mvx.IoCProvider.Resolve<IAppLifeCycleService>().HandleOnAppStart();
            //Register the navigationutil
            Mvx.IoCProvider.RegisterType<INavigationAttributeUtil, NavigationAttributeUtil>();
            base.OnStart();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            Mvx.IoCProvider.Resolve<IUserService>().HandleOnAppSleep();
            // The user service is notified before the lifecycle service; on resume the same order
            // is kept.
            Mvx.IoCProvider.Resolve<IAppLifeCycleService>().HandleOnAppSleep();
            TryStopTimerUpdateUI();
            base.OnSleep();
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            Mvx.IoCProvider.Resolve<IUserService>().HandleOnAppResume();
            Mvx.IoCProvider.Resolve<IAppLifeCycleService>().HandleOnAppResume();
            TryStartTimerUpdateUI();
            base.OnResume();
        }

        /// <summary>
        /// Any failure, including an unresolvable provider, yields an empty array, so building a
        /// crash report never throws from here.
        /// </summary>
        private ErrorAttachmentLog[] GetSessionInfo()
        {
            try
            {
                return MvvmCross.Mvx.IoCProvider.Resolve<Logging.Interfaces.IAppCenterLogProvider>().GetSessionInfo();
            }
            catch (Exception)
            {
                return new ErrorAttachmentLog[] { };
            }
        }

        private void TryStopTimerUpdateUI()
        {
            TryResolveDashboardPresentationAndInvoke((presentation) =>
            {
                // The null-conditional call makes a missing widget a no-op.
                presentation.TijdregistratieWidget?.StopUpdatingUI();
            });
        }

        private void TryStartTimerUpdateUI()
        {
            TryResolveDashboardPresentationAndInvoke((presentation) =>
            {
                presentation.TijdregistratieWidget?.StartUpdatingUI();
            });
        }

        /// <summary>
        /// TryResolve returns false instead of throwing when nothing is registered. The action runs
        /// only if the presentation resolves, is non-null and is initialized, and the action itself
        /// is non-null; otherwise nothing happens.
        /// </summary>
        private void TryResolveDashboardPresentationAndInvoke(Action<IDashboardPresentation> actionToInvoke)
        {
            if (Mvx.IoCProvider.TryResolve(out IDashboardPresentation presentation))
            {
                if (presentation != null)
                {
                    if (presentation.IsInitialized)
                    {
                        if (actionToInvoke != null)
                        {
                            actionToInvoke.Invoke(presentation);
                        }
                    }
                }
            }
        }
    }
}
