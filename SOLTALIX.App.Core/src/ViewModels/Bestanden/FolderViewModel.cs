/*
 * Drives a folder screen: MvvmCross passes a Parameter to Prepare, which copies it into inherited
 * state before Initialize runs. Initialize loads the directory by id through the presentation
 * layer, then runs the base setup. The mode decides whether the screen browses or picks a
 * destination.
 */
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    [TextResource]
    public class FolderViewModel : BaseFolderViewModel, IMvxViewModel<FolderViewModel.Parameter>
    {
        /// <summary>
        /// A nonzero id shows the folder's Naam. Id 0 shows a pick-destination title in select
        /// mode, otherwise the archive title.
        /// </summary>
        public override string Title => Directory.Id != 0 ? Directory.Naam : IsInSelectDirectoryMode ? BestandenTextSource.GetText("SelectDestinationTitle") : BestandenTextSource.GetText("DigitaalArchiefTitle");
        /// <summary>
        /// Select mode always hides the header. A null directory also gives false.
        /// </summary>
        public override bool ShowHeader => !IsInSelectDirectoryMode ? Directory?.IsMailEnHerkenInbox ?? false : false;
        public override string TabTitle => Title;
        public bool IsInSelectDirectoryMode => Mode == FolderViewModelMode.SelectDirectory;



        public FolderViewModel(IBestandenPresentation bestandenPresentation, IUserService userService) : base(bestandenPresentation, userService)
        {
        }

        public void Prepare(Parameter parameter)
        {
            Directory = parameter.Directory;
            // A null directory maps to id 0, which Title reads as the top level.
            DirectoryId = parameter.Directory?.Id ?? 0;
            Mode = parameter.Mode;
            DirectoryToMoveId = parameter.DirectoryToMoveId;
            OnDirectorySelectedFunc = parameter.OnDirectorySelectedFunc;
            HighlightFileIds = parameter.HighlightFileIds;
        }

        public override async Task Initialize()
        {
            await BestandenPresentation.LoadDirectory(DirectoryId);
            // The directory load is awaited before the base initialization runs.
            await base.Initialize();
        }

        public class Parameter
        {
            public Directory Directory { get; set; }
            public int? DirectoryToMoveId { get; set; }
            public Func<Directory, Task> OnDirectorySelectedFunc { get; set; }
            public FolderViewModelMode Mode { get; set; }
            /// <summary>
            /// Only code in this assembly can set the highlighted file ids.
            /// </summary>
            public IEnumerable<int> HighlightFileIds { get; internal set; }
        }
    }
}
