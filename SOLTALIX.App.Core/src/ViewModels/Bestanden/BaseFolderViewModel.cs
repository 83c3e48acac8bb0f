/*
 * Drives a folder screen that lists the contents of the directory with id DirectoryId, either for
 * browsing or for picking a target directory. On initialization the items come from the
 * presentation layer's cache. Each time the view appears, the directory is loaded and
 * UpdateDirectory sets Directory, takes the matching collection from FolderItemsDictionary into
 * FolderItems and rebuilds the toolbar. Selecting an item opens a file screen, opens a subfolder,
 * or, in SelectDirectory mode, opens another picker that passes OnDirectorySelectedFunc and
 * DirectoryToMoveId on. Add, edit, move and delete go through an action sheet, the directory form
 * and a modal picker, and newly added files are highlighted and scrolled to for a few seconds.
 */
using Acr.UserDialogs;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.V1;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.Bestanden.V1;
using SOLTALIX.App.Core.ViewModels.Commands;
using SOLTALIX.App.Core.ViewModels.Utility;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using File = SOLTALIX.App.Core.Models.File;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    #region Base Folder ViewModel class

    /// <summary>
    /// Subclasses supply Title and can override ShowHeader and the loading, selection and refresh
    /// hooks; the shared state they work on is Directory and FolderItems.
    /// </summary>
    public abstract class BaseFolderViewModel : TabViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Used to compute CanCreate once in the constructor and to supply the current
        /// administration id to the inbox help text.
        /// </summary>
        private readonly IUserService _userService;

        private MvxObservableCollection<IFolderItem> _folderItems;
        private object _selectedItem;
        private ObservableCollection<object> _selectedItems;
        private bool _multiSelectEnabled;
        private Models.Directory _directory;
        private bool _canSelectCurrentDirectory;

        /// <summary>
        /// Resolved from the MvvmCross IoC container in the constructor rather than passed in;
        /// shows the moved and created messages.
        /// </summary>
        private ISnackbar _snackbar;

        #endregion

        #region Properties

        public abstract string Title { get; }
        
        public IBestandenPresentation BestandenPresentation { get; }

        public IMvxCommand<IFolderItem> ScrollToCommand { get; set; }

        // TextSource with Folder texts
        public IMvxLanguageBinder FolderTextSource => new MvxLanguageBinder("SOLTALIX.App", "FilesOverzichtenViewModel");

        // TextSource with Bestanden texts
        public IMvxLanguageBinder BestandenTextSource => new MvxLanguageBinder("SOLTALIX.App", nameof(Bestanden));
  
        /// <summary>
        /// Any mode other than Browser leaves the toolbar empty, drops the camera, library and
        /// document add options, and ignores taps on files.
        /// </summary>
        public FolderViewModelMode Mode { get; set; } = FolderViewModelMode.Browser;
        
        /// <summary>
        /// Id of the directory being moved while a target is picked; tapping that same directory
        /// shows an alert instead of opening it, and each nested picker receives the same value.
        /// </summary>
        protected int? DirectoryToMoveId { get; set; }

        //Callback for when the user selects a directory to move a folder to
        protected Func<Models.Directory, Task> OnDirectorySelectedFunc { get; set; }

        /// <summary>
        /// File ids to flag as highlighted on the next scroll-and-highlight pass; set to null once
        /// the highlight has been shown and reset.
        /// </summary>
        protected IEnumerable<int> HighlightFileIds { get; set; }

        public int DirectoryId { get; set; }

        /// <summary>
        /// Besides its own change, the setter notifies Title and ShowHeader, so bindings to values
        /// that subclasses derive from the directory re-read them.
        /// </summary>
        public Models.Directory Directory
        {
            get => _directory;
            set
            {
                SetProperty(ref _directory, value);
                RaisePropertyChanged(nameof(Title));
                RaisePropertyChanged(nameof(ShowHeader));
            }
        }

        public bool MultiSelectEnabled
        {
            get => _multiSelectEnabled;
            set => SetProperty(ref _multiSelectEnabled, value);
        }

        public object SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public ObservableCollection<object> SelectedItems
        {
            get => _selectedItems;
            set => SetProperty(ref _selectedItems, value);
        }

        public MvxObservableCollection<IFolderItem> FolderItems
        {
            get => _folderItems;
            set => SetProperty(ref _folderItems, value);
        }

        public virtual bool ShowHeader { get; }

        /// <summary>
        /// Checked in priority order: empty before the view has appeared, then the loading text,
        /// then any error, then empty when items exist, else the empty-folder text. For example,
        /// with an error set and five items the error is shown, and a null FolderItems yields the
        /// empty-folder text.
        /// </summary>
        public string CollectionMessage
        {
            get
            {
                if (!HasAppeared)
                    return string.Empty;

                if (Refreshing)
                    return FolderTextSource.GetText("Loading");

                if (!string.IsNullOrWhiteSpace(ErrorMessage))
                    return ErrorMessage;

                if (FolderItems?.Count > 0)
                    return string.Empty;

                return FolderTextSource.GetText("EmptyFolder");
            }
        }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Set once in the constructor and not updated when the user changes later.
        /// </summary>
        public bool CanCreate { get; private set; }

        #endregion

        #region Commands

        public IMvxCommand RefreshCommand { get; }

        public IMvxAsyncCommand SelectionChangedCommand { get; }

        public IMvxAsyncCommand<IFolderItem> ItemSelectedCommand { get; }

        public IMvxCommand AddCommand { get; }

        public IMvxAsyncCommand InboxInfoCommand { get; }

        public IMvxAsyncCommand EditDirectoryCommand { get; }

        public IMvxAsyncCommand MoveDirectoryCommand { get; }

        public IMvxAsyncCommand DeleteDirectoryCommand { get; }

        public IMvxAsyncCommand ConfirmSelectDirectoryCommand { get; set; }

        public IMvxAsyncCommand CancelSelectDirectoryCommand { get; set; }

        #endregion

        #region Constructor

        protected BaseFolderViewModel(IBestandenPresentation bestandenPresentation, IUserService userService)
        {
            _userService = userService;
            BestandenPresentation = bestandenPresentation;
            // The command runs the async lambda without awaiting it, so overlapping refreshes are
            // stopped only by the Refreshing check inside RefreshData.
            RefreshCommand = new MvxCommand(async () => await RefreshData());
            SelectionChangedCommand = new AsyncCommand(OnSelectionChanged);
            ItemSelectedCommand = new MvxAsyncCommand<IFolderItem>(ItemSelected);

            AddCommand = new MvxCommand(ShowAddActionSheet);

            InboxInfoCommand = new MvxAsyncCommand(OpenInboxInformation);

            EditDirectoryCommand = new MvxAsyncCommand(EditDirectory);
            MoveDirectoryCommand = new MvxAsyncCommand(MoveDirectory);
            DeleteDirectoryCommand = new MvxAsyncCommand(DeleteDirectory);

            ConfirmSelectDirectoryCommand = new MvxAsyncCommand(ConfirmSelectDirectory);
            CancelSelectDirectoryCommand = new MvxAsyncCommand(CancelSelectDirectory);

            _selectedItems = new ObservableCollection<object>();

            // Uses the Create flag of the first permission with key DigitaalArchief; it is false
            // when there is no logged-in user, no permission list or no such entry.
            CanCreate = _userService.LoggedInUser?.Permissions?.FirstOrDefault(p => p.PermissionKey == PermissionKey.DigitaalArchief)?.Create ?? false;

            _snackbar = Mvx.IoCProvider.Resolve<ISnackbar>();
        }
        #endregion

        #region Lifecycle Methods 

        /// <summary>
        /// Shows any cached items straight away, before the view appears and LoadDirectory fetches
        /// fresh data.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            LoadDirectoryFromCache();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // The returned task is not awaited, so ViewAppearing returns before the directory has
            // loaded.
            ViewAppearingImpl();
        }

        /// <summary>
        /// Loading comes first so that FolderItems holds the current items before the highlight
        /// pass scans them.
        /// </summary>
        protected virtual async Task ViewAppearingImpl()
        {
            await LoadDirectory();
            await RaisePropertyChanged(nameof(Title));

            // Lets the bound add button re-evaluate whether it can run after the directory has
            // loaded.
            AddCommand.RaiseCanExecuteChanged();

            await ScrollAndHighlightFilesImpl();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            //Needed here, because of customization of the string in the case of a foldertype that equals Brievenbus
            RaisePropertyChanged(nameof(CollectionMessage));
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clears first because this runs after every load and edit, and repeated calls must not
        /// stack duplicate buttons. The root directory (Id 0) gets only Edit, and only when it is
        /// not the inbox. Any other directory gets Edit, Move and Delete. There are no buttons when
        /// Mode is not Browser or Directory is null.
        /// </summary>
        protected override void InitializeToolbarItems()
        {
            ToolbarItems.Clear();

            if (Mode != FolderViewModelMode.Browser)
                return;

            if (Directory != null)
            {
                var edit = new ToolbarItemConfig
                {
                    Command = EditDirectoryCommand,
                    Icon = "edit_icon",
                    Name = SharedTextSource.GetText("Edit")
                };

                //Root folder
                if (Directory.Id == 0)
                {
                    // The root directory that is the inbox gets no toolbar buttons at all.
                    if(!Directory.IsMailEnHerkenInbox)
                        ToolbarItems.Add(edit);

                    return;
                }

                ToolbarItems.Add(edit);

                ToolbarItems.Add(new ToolbarItemConfig
                {
                    Command = MoveDirectoryCommand,
                    Icon = "move_icon",
                    Name = SharedTextSource.GetText("Move")
                });

                ToolbarItems.Add(new ToolbarItemConfig
                {
                    Command = DeleteDirectoryCommand,
                    Icon = "delete_icon",
                    Name = SharedTextSource.GetText("Delete")
                });
            }
        }

        public virtual async Task RefreshData()
        {
            if (Refreshing)
                return;

            // Together with the check above, this flag stops a second refresh from starting while
            // the first is waiting for RefreshDirectory.
            _refreshing = true;
            
            ErrorMessage = null;
            
            // Unlike LoadDirectory, a failure here keeps whatever error text the result gives,
            // even null, with no fallback text.
            var directoryResult = await BestandenPresentation.RefreshDirectory(DirectoryId);

            // Reset before the result is checked, so both the failure and the success path leave
            // Refreshing false.
            Refreshing = false;

            if (!directoryResult.Success)
            {
                ErrorMessage = directoryResult.ErrorMessage;
                await RaisePropertyChanged(nameof(CollectionMessage));

                return;
            }

            UpdateDirectory(directoryResult.Result);
        }

        protected virtual async Task LoadDirectory()
        {
            ErrorMessage = null;

            var directoryResult = await BestandenPresentation.LoadDirectory(DirectoryId);
            
            if (!directoryResult.Success)
            {
                // Falls back to the LoadingError text; on failure Directory, FolderItems and the
                // toolbar keep their previous values.
                ErrorMessage = directoryResult.ErrorMessage ?? BestandenTextSource.GetText("LoadingError");
                return;
            }

            UpdateDirectory(directoryResult.Result);
        }

        /// <summary>
        /// Directory must be set before InitializeToolbarItems, which chooses buttons from
        /// Directory; SetFolderItems itself looks items up by DirectoryId.
        /// </summary>
        void UpdateDirectory(Models.Directory directory)
        {
            Directory = directory;
            SetFolderItems();
            InitializeToolbarItems();
        }

        /// <summary>
        /// Items are only shown when the presentation reports the directory as cached; otherwise
        /// FolderItems stays as it is until LoadDirectory completes.
        /// </summary>
        protected virtual void LoadDirectoryFromCache()
        {
            if(BestandenPresentation.IsDirectoryInCache(DirectoryId))
                SetFolderItems();
        }

        /// <summary>
        /// With no entry for DirectoryId, FolderItems keeps its value. An empty entry is replaced
        /// by a fresh empty collection; otherwise the presentation's own collection instance is
        /// assigned, so changes made there to that instance show up in this list.
        /// </summary>
        void SetFolderItems()
        {
            if (BestandenPresentation.FolderItemsDictionary.ContainsKey(DirectoryId))
            {
                var items = BestandenPresentation.FolderItemsDictionary[DirectoryId];

                if (items.Count == 0)
                {
                    FolderItems = new MvxObservableCollection<IFolderItem>();
                    return;
                }

                FolderItems = items;
            }
        }

        /// <summary>
        /// files is a deferred query over FolderItems, so the highlight loop and FirstOrDefault
        /// each enumerate it again. With ids {5, 9} and files 3, 5 and 9, files 5 and 9 are
        /// highlighted and the list scrolls to 5, the first in collection order. With no match,
        /// every file is simply un-highlighted and HighlightFileIds is kept.
        /// </summary>
        async Task ScrollAndHighlightFilesImpl()
        {
            // A null id list becomes empty, so every file ends up un-highlighted.
            IEnumerable<int> ids = HighlightFileIds ?? new List<int>();
            var files = FolderItems.Where(i => i.FolderItemType == FolderItemType.File);

            //Highlight the requested files
            foreach (var file in files)
                file.Highlighted = ids.Contains(file.Id);

            var firstItem = files.FirstOrDefault(f => f.Highlighted);

            if (firstItem != null)
            {
                //Doe een delay, om de view eerst op ons gemaakte nieuwe folders te laten renderen, anders krijgen we een lege lijst bij het scrollen
                await Task.Delay(500);

                ScrollToCommand?.Execute(firstItem);

                // Keeps the highlight visible for about three seconds before it is reset.
                await Task.Delay(3000);

                //Reset highlighting
                foreach (var item in FolderItems)
                    item.Highlighted = false;

                // Cleared so the next time the view appears the same files are not highlighted
                // again.
                HighlightFileIds = null;
                BestandenPresentation.ScrollToObject = null;
            }
        }

        /// <summary>
        /// In SelectDirectory mode both kinds of file are ignored and only directories respond. A
        /// tapped directory opens another picker that carries the same callback and move id, so
        /// confirming at any depth runs the callback of the screen that started the move.
        /// </summary>
        protected virtual async Task ItemSelected(object item)
        {
            switch (item)
            {
                //Genormaliseerd bestand
                case File file:
                    if (Mode == FolderViewModelMode.SelectDirectory)
                        return;

                    var parameter = new FileViewModel.Parameter
                    {
                        File = file,
                        ShowHerkenIcon = true
                    };

                    await NavigationService.Navigate<FileViewModel, FileViewModel.Parameter>(parameter);
                    break;
                
                //ONgenormaliseerd bestand
                case V1File v1File:
                    if (Mode == FolderViewModelMode.SelectDirectory)
                        return;

                    await NavigationService.Navigate<V1FileViewModel, V1File>(v1File);
                    break;

                //Directory
                case Models.Directory directory:

                    if (Mode == FolderViewModelMode.SelectDirectory)
                    {
                        // Refusing to open the directory being moved means neither it nor anything
                        // under it can be reached as a target through it.
                        if (directory.Id == DirectoryToMoveId)
                        {
                            await UserDialogs.AlertAsync(BestandenTextSource.GetText("IsFolderBeingMovedMessage"));
                            return;
                        }

                        await NavigationService.Navigate<FolderViewModel, FolderViewModel.Parameter>(new FolderViewModel.Parameter
                        {
                            Directory = directory,
                            OnDirectorySelectedFunc = OnDirectorySelectedFunc,
                            DirectoryToMoveId = DirectoryToMoveId,
                            Mode = FolderViewModelMode.SelectDirectory
                        });

                        break;
                    }

                    // In browse mode opening a subfolder is left to the presentation layer.
                    await BestandenPresentation.NavigateToDirectory(directory);
                    break;
            }
        }

        /// <summary>
        /// Default reaction to a selection change is to switch multi-select off; subclasses can
        /// override it.
        /// </summary>
        protected virtual Task OnSelectionChanged()
        {
            MultiSelectEnabled = false;

            return Task.CompletedTask;
        }

        #endregion

        #region Private Methods

        async Task OpenInboxInformation()
        {
            var parameter = new HelpTextViewModel.HelpTextItem
            {
                Title = "Scan en herken",
                Key = "InboxHelpText",
            };

            // If there is no current administration, the interpolation turns the null id into an
            // empty string.
            parameter.Parameters.Add("administratieId", $"{_userService.LoggedInUser.CurrentAdministratie?.Id}");

            await NavigationService.Navigate<HelpTextViewModel, HelpTextViewModel.HelpTextItem>(parameter);
        }

        /// <summary>
        /// In Browser mode the sheet offers camera, library and document sources plus a new
        /// directory; in other modes it offers only the new directory. Each file source passes
        /// ScrollAndHighlightFiles so that the added files are highlighted once AddFile calls it
        /// back.
        /// </summary>
        void ShowAddActionSheet()
        {
            var options = new List<ActionSheetOption>();

            if (Mode == FolderViewModelMode.Browser)
            {
                options.AddRange(new[]
                    {
                        new ActionSheetOption(BestandenTextSource.GetText("Camera"), async () =>
                        {
                            await BestandenPresentation.AddFile(AddFileViewModel.AddFileMode.Scan, DirectoryId, ScrollAndHighlightFiles);
                        }, "camera_icon"),
                        new ActionSheetOption(BestandenTextSource.GetText("Library"), async () =>
                        {
                            await BestandenPresentation.AddFile(AddFileViewModel.AddFileMode.Gallery, DirectoryId, ScrollAndHighlightFiles);
                        }, "gallery_icon"),
                        new ActionSheetOption(BestandenTextSource.GetText("Document"), async () =>
                        {
                            await BestandenPresentation.AddFile(AddFileViewModel.AddFileMode.Document, DirectoryId, ScrollAndHighlightFiles);
                        }, "document_icon")
                    }.Where(x => x != null));
            }

            options.Add(new ActionSheetOption(BestandenTextSource.GetText("NewDirectory"), async () =>
            {
                await NavigateToCreateDirectory();
            }, "createfolder_icon"));

            var config = new ActionSheetConfig
            {
                UseBottomSheet = true,
                Options = options
            };

            UserDialogs.ActionSheet(config);
        }

        /// <summary>
        /// Creates the new directory under the current one; when the form finishes, a snackbar
        /// offers to open it.
        /// </summary>
        Task NavigateToCreateDirectory()
        {
            var parameter = new DirectoryFormViewModel.Parameter
            {
                FormMode = FormMode.Create,
                ParentDirectoryId = DirectoryId,
                OnCompleteAction = ShowDirectoryAddedSnackbar
            };

            return NavigationService.Navigate<DirectoryFormViewModel, DirectoryFormViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// Callback for AddFile: stores the new file ids, then runs the same highlight pass used
        /// when the view appears.
        /// </summary>
        async Task ScrollAndHighlightFiles(IEnumerable<int> fileIds)
        {
            HighlightFileIds = fileIds;
            await ScrollAndHighlightFilesImpl();
        }

        /// <summary>
        /// A directory without a parent is sent with parent id 0. On completion the saved directory
        /// replaces Directory, and the items, toolbar, Title and ShowHeader are refreshed here
        /// without reloading.
        /// </summary>
        Task EditDirectory()
        {
            var parameter = new DirectoryFormViewModel.Parameter
            {
                FormMode = FormMode.Edit,
                Directory = Directory,
                ParentDirectoryId = Directory.ParentDirectoryId.GetValueOrDefault(),
                OnCompleteAction = async directory =>
                {
                    Directory = directory;

                    SetFolderItems();

                    //Update toolbar items again, because this can be a move action
                    InitializeToolbarItems();

                    await RaisePropertyChanged(nameof(Title));
                    await RaisePropertyChanged(nameof(ShowHeader));
                }
            };

            return NavigationService.Navigate<DirectoryFormViewModel, DirectoryFormViewModel.Parameter>(parameter);
        }

        /// <summary>
        /// Opens a modal picker with no starting Directory. Its callback is ExecuteMoveDirectory on
        /// this instance, so confirming in any nested picker moves this screen's directory.
        /// </summary>
        Task MoveDirectory()
        {
            return NavigationService.NavigateAsModal<FolderViewModel, FolderViewModel.Parameter>(new FolderViewModel.Parameter
            {
                Mode = FolderViewModelMode.SelectDirectory,
                Directory = null,
                DirectoryToMoveId = Directory.Id,
                OnDirectorySelectedFunc = ExecuteMoveDirectory
            });
        }

        async Task CancelSelectDirectory()
        {
            await NavigationService.PopModalStack();
        }

        /// <summary>
        /// Runs in a picker screen: passes the directory currently shown there to the callback
        /// handed down from the screen that started the move.
        /// </summary>
        async Task ConfirmSelectDirectory()
        {
            await OnDirectorySelectedFunc?.Invoke(Directory);
        }

        /// <summary>
        /// The inbox flag is sent unchanged, so only the parent changes. On success Directory
        /// becomes the server's version and the modal pickers close. The snackbar then names the
        /// new parent, using the root folder text when the parent id is 0, for example moving
        /// "Invoices" to id 0 shows the RootFolderName text.
        /// </summary>
        async Task ExecuteMoveDirectory(Models.Directory newParentDirectory)
        {
            await UserDialogs.ShowDefaultLoading();

            //Update the directory with the new parentDirectoryId
            Directory.ParentDirectoryId = newParentDirectory.Id;
            var directoryResult = await BestandenPresentation.UpdateDirectory(Directory, Directory.IsMailEnHerkenInbox);

            UserDialogs.HideLoading();

            if (directoryResult.Success)
            {
                Directory = directoryResult.Result;

                await NavigationService.PopModalStack();

                var parentName = newParentDirectory.Id == 0 ? BestandenTextSource.GetText("RootFolderName") : newParentDirectory.Naam;
                _snackbar.ShowSnackbar(string.Format(BestandenTextSource.GetText("MovedTo"), Directory.Naam, parentName),
                    Wrappers.Interfaces.SnackbarDuration.Long);
            }
            else
                ShowErrorResultIfUnsuccessful(directoryResult);
        }

        /// <summary>
        /// Nothing happens unless the user confirms. On success this screen closes before the
        /// loading indicator is hidden. On failure the indicator is hidden first, then an alert
        /// shows the server message or the generic remove-failed text.
        /// </summary>
        async Task DeleteDirectory()
        {
            if (await UserDialogs.ConfirmAsync(BestandenTextSource.GetText("ConfirmDeleteDirectoryMessage")))
            {
                UserDialogs.ShowLoading();

                var result = await BestandenPresentation.DeleteDirectory(Directory.Id);

                if (result.Success)
                {
                    await Close();
                    UserDialogs.HideLoading();
                }
                else
                {
                    UserDialogs.HideLoading();
                    await UserDialogs.AlertAsync(result.ErrorMessage ?? TextSource.GetText("RemoveFailedMessage"));
                }
            }
        }

        /// <summary>
        /// The snackbar's Open action navigates to the directory that was just created.
        /// </summary>
        void ShowDirectoryAddedSnackbar(Models.Directory directory)
        {
            _snackbar.ShowSnackbar(BestandenTextSource.GetText("DirectoryCreated"), SnackbarDuration.Long, BestandenTextSource.GetText("Open"),
                async () =>
                {
                    await BestandenPresentation.NavigateToDirectory(directory);
                });
        }

        #endregion

        /// <summary>
        /// CollectionMessage shows the loading text while refreshing, so it has to be re-read
        /// whenever Refreshing changes.
        /// </summary>
        protected override void OnRefreshingChanged()
        {
            base.OnRefreshingChanged();
            RaisePropertyChanged(nameof(CollectionMessage));
        }
    }

    #endregion
}
