/*
 * Root screen of the digital archive. Prepare fixes the folder to directory Id 0 in browser mode
 * before the base folder logic runs, and data loading initializes the presentation layer before
 * loading that directory. Opening the screen requires view permission on DigitaalArchief.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden.V1;
using SOLTALIX.App.Core.ViewModels.Commands;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    [PermissionRequired(PermissionKey.DigitaalArchief, PermissionType.View)]
    [TextResource]
    public class FilesOverzichtenViewModel : BaseFolderViewModel
    {
        public override string Title => BestandenTextSource.GetText("DigitaalArchiefTitle");
        public IMvxCommand OpenV1FilesCommand { get; }
        /// <summary>
        /// The header is shown when V1 files are present or the loaded directory has
        /// IsMailEnHerkenInbox set. While Directory is still null, only the V1 flag counts.
        /// </summary>
        public override bool ShowHeader => BestandenPresentation.V1FilesPresent || Directory?.IsMailEnHerkenInbox == true;
        public override string TabTitle => Title;

        public override void Prepare()
        {
            // Both values are set before base.Prepare runs.
            DirectoryId = 0;
            Mode = FolderViewModelMode.Browser;
            
            base.Prepare();
        }

        public FilesOverzichtenViewModel(IBestandenPresentation bestandenPresentation, IUserService userService) : base(bestandenPresentation, userService)
        {
            OpenV1FilesCommand = new AsyncCommand(async () => await NavigationService.Navigate<V1FilesViewModel>());
        }

        public override void ViewAppearing()
        {
            // The appearing logic is skipped while Directory is still null.
            if (Directory != null)
            {
                ViewAppearingImpl();
            }
        }

        protected override async Task InitializeDataTask()
        {
            // The presentation layer is initialized before the directory loads, which is also when
            // V1FilesPresent gets read for the header.
            await BestandenPresentation.Initialize();
            await LoadDirectory();
        }
    }
}
