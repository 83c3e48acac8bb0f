/*
 * Acts when the main tab view appears: it hides any loading dialog every time and runs one-off
 * start actions only on the first appearance. A file handed in from another app takes priority.
 * Only when no such file is pending does it try to navigate to the app view stored under
 * NavFirstAppView. Each preference entry is removed when it is used, so it is handled once, and
 * navigation errors are logged and swallowed.
 */
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Plugins;

namespace SOLTALIX.App.Core.ViewModels
{
    public class MainTabViewModel : BaseViewModel
    {
        private readonly IPreferences _preferences;
        private readonly ILogService _logService;

        public MainTabViewModel(IPreferences preferences, ILogService logService)
        {
            _preferences = preferences;
            _logService = logService;
        }

        public override void ViewAppeared()
        {
            UserDialogs.HideLoading();

            // HasAppeared is checked before base.ViewAppeared runs; the returned task is not
            // awaited, so ViewAppeared returns at once.
            if (!HasAppeared)
                ExecuteFirstTimeAppearedActions();

            base.ViewAppeared();
        }

        private async Task ExecuteFirstTimeAppearedActions()
        {
            var openedFromExternalApp = await StartAddFileIfExternalFile();
            if (!openedFromExternalApp)
                await TryNavigateToFirstAppViewInSettings();
        }

        /// <summary>
        /// Returns false when no path is stored or the path is empty. Otherwise it removes both
        /// keys before starting the add-file flow, so a later appearance cannot add the same file
        /// again, and returns true.
        /// </summary>
        private async Task<bool> StartAddFileIfExternalFile()
        {
            var externalFilePath = _preferences.Get("Bestanden.ExternalFilePath", null);
            if (!string.IsNullOrEmpty(externalFilePath))
            {
                await Task.Delay(500);
                var externalFileName = _preferences.Get("Bestanden.ExternalFileName", null);
                _preferences.Remove("Bestanden.ExternalFilePath");
                _preferences.Remove("Bestanden.ExternalFileName");

                var photoProvider = Mvx.IoCProvider.Resolve<IPhotoProvider>();
                // The lambda lets the file result ask the photo provider whether the path is an
                // image.
                var fileResult = FileResult.SuccessResult(externalFilePath, (path) =>
                {
                    return photoProvider.IsImage(path);
                }, externalFileName);

                var bestandenPresentation = Mvx.IoCProvider.Resolve<IBestandenPresentation>();
                await bestandenPresentation.AddFile(AddFileViewModel.AddFileMode.ExternalDocument, null, bestandenPresentation.OpenInboxModal, fileResult);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A missing key reads as -1 and returns false with nothing removed. A stored value that is
        /// not a defined AppView still has its key removed and returns false.
        /// </summary>
        private async Task<bool> TryNavigateToFirstAppViewInSettings()
        {
            int viewId = _preferences.Get("NavFirstAppView", -1);
            if (viewId == -1)
                return false;

            _preferences.Remove("NavFirstAppView"); // unset it

            if (!Enum.IsDefined(typeof(AppView), viewId))
                return false; // convert viewId to enum, or return false

            var appView = (AppView)viewId;

            // Exceptions from the delay or from navigation are logged with the method name and
            // turned into a false result.
            try
            {
                await Task.Delay(500);
                await NavigationService.NavigateToAppView(appView);
                return true;
            } catch (Exception ex)
            {
                _logService.Error(this, $"Unable to navigate to app view {appView}", ex, nameof(TryNavigateToFirstAppViewInSettings));
                return false;
            }
        }
    }
}
