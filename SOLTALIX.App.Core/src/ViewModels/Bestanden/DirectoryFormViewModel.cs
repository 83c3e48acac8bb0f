/*
 * Runs the create-or-edit form for one directory. Prepare stores the mode, the parent id and the
 * completion callback from Parameter and builds the form, and Initialize then either makes a new
 * directory under that parent or fills the form from the given one. On save, PrepareSave validates
 * and copies the form into Directory, SaveCreate or SaveEdit sends it to the presentation layer,
 * and OnSaveCompleted closes the screen before handing the saved directory to the callback.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    public class DirectoryFormViewModel : BaseFormViewModel<Directory>, IMvxViewModel<DirectoryFormViewModel.Parameter>
    {
        #region Private Fields

        private int _parentDirectoryId;
        private Action<Directory> _onCompleteAction;
        /// <summary>
        /// Computed in PrepareSave and passed to CreateDirectory or UpdateDirectory.
        /// </summary>
        private bool _setAsMenHInbox;

        #endregion

        protected override bool CanAskForUserFeedback => true;
        protected override string AnalyticsEventForm => AnalyticsEvents.Directory.Form;

        #region Private Fields

        private readonly IBestandenPresentation _presentation;

        #endregion

        #region Properties

        public DirectoryForm Form { get; set; }

        public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", nameof(Bestanden));

        //TextSource with Folder texts
        public IMvxLanguageBinder FolderTextSource => new MvxLanguageBinder("SOLTALIX.App", "FilesOverzichtenViewModel");

        public string Title => FormMode == FormMode.Create ? TextSource.GetText("AddDirectoryTitle") : TextSource.GetText("EditDirectoryTitle");

        public Models.Directory Directory { get; private set; }

        /// <summary>
        /// False only when editing the root directory (Id 0).
        /// </summary>
        public bool NameIsEditable { get; private set; }
        #endregion

        #region Constructor

        public DirectoryFormViewModel(IBestandenPresentation presentation)
        {
            _presentation = presentation;
        }
        #endregion

        #region Lifecycle Methods

        public class Parameter
        {
            public FormMode FormMode { get; set; }
            public int ParentDirectoryId { get; set; }
            public Action<Directory> OnCompleteAction { get; set; }
            public Directory Directory { get; set; }
        }

        /// <summary>
        /// In Create mode Directory stays null until Initialize builds the new one.
        /// </summary>
        public void Prepare(Parameter parameter)
        {
            FormMode = parameter.FormMode;
            _parentDirectoryId = parameter.ParentDirectoryId;
            _onCompleteAction = parameter.OnCompleteAction;
            Directory = parameter.Directory;
            Form = new DirectoryForm(TextSource);
            
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Create mode starts from an empty directory under the parent given in Prepare.
            if (FormMode == FormMode.Create)
            {
                NameIsEditable = true;
                Directory = new Directory {ParentDirectoryId = _parentDirectoryId};
            }
            else
            {
                NameIsEditable = Directory.Id != 0;
                Form.UpdateForm(Directory);

                // For the root directory the inbox checkbox gets its own label text.
                if (Directory.Id == 0)
                    Form.IsMailEnHerkenInbox.Label = TextSource.GetText("IsMailEnHerkenInboxBasisfolder");
            }
            
        }
        #endregion

        #region Private Methods

        protected override SOLTALIX.App.Core.Forms.Form GetForm()
        {
            return Form;
        }

        /// <summary>
        /// On invalid input, live validation is switched on and the view scrolls to the first
        /// error, and false stops the save.
        /// </summary>
        protected override async Task<bool> PrepareSave()
        {
            if (!await Form.Validate())
            {
                Form.SetLiveValidation(true);
                ScrollToFirstError();
                return false;
            }

            // This must be read before UpdateModel overwrites the directory's flag. Not yet the
            // inbox and box checked gives true; already the inbox gives false whatever the box
            // says.
            _setAsMenHInbox = !Directory.IsMailEnHerkenInbox && Form.IsMailEnHerkenInbox.FormValue;

            Form.UpdateModel(Directory);

            return true;
        }

        /// <summary>
        /// A failed result shows its error and returns (false, null).
        /// </summary>
        protected override async Task<(bool success, Directory result)> SaveCreate()
        {
            var directoryResult = await _presentation.CreateDirectory(Directory, _setAsMenHInbox);
            
            if (directoryResult.Success)
                return (true, directoryResult.Result);

            ShowErrorResultIfUnsuccessful(directoryResult);

            return (false, null);                
        }

        /// <summary>
        /// Same pattern as SaveCreate, but it updates the existing directory.
        /// </summary>
        protected override async Task<(bool success, Directory result)> SaveEdit()
        {
            var directoryResult = await _presentation.UpdateDirectory(Directory, _setAsMenHInbox);
            
            if (directoryResult.Success)
                return (true, directoryResult.Result);

            ShowErrorResultIfUnsuccessful(directoryResult);

            return (false, null);
        }

        protected override async Task OnSaveCompleted(Directory result)
        {
            // The callback runs after this screen has closed, so any snackbar it shows appears on
            // the previous screen.
            await Close();

            _onCompleteAction?.Invoke(result);
        }
        #endregion
    }
}
