/*
 * Shows the details of one selected hour entry and lets the user edit or delete it. Prepare takes
 * the selected entry from the presentation. InitializeDataTask, the refresh command and the edit
 * callback all map that entry into Details. Delete and Edit switch the actions off while they run
 * and switch them back on with a delay of 400. The toolbar shows Edit and Delete only where the
 * presentation reports CanEdit or CanDelete.
 */
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Observables.Details;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.Uren
{
    [PermissionRequired(PermissionKey.EigenUren, PermissionType.View)]
    [TextResource]
    public class UrenDetailsViewModel : RefreshViewModelBase
    {
        private readonly IUrenPresentation _presentation;
        private readonly IMapper _mapper;

        private Uur _selectedUur;
        public Uur SelectedUur
        {
            get => _selectedUur;
            set => SetProperty(ref _selectedUur, value);
        }

        private Details _details;
        public Details Details
        {
            get => _details;
            set => SetProperty(ref _details, value);
        }

        public bool HasMultiUserPermission { get; }

        public IMvxAsyncCommand EditUurCommand { get; private set; }
        public IMvxAsyncCommand DeleteUurCommand { get; private set; }
        /// <summary>
        /// Hides the base RefreshCommand with `new`. The constructor sets it to a command that
        /// reruns the base InitializeData, which remaps Details.
        /// </summary>
        new public IMvxCommand RefreshCommand { get; private set; }

        public UrenDetailsViewModel(
            IUrenPresentation presentation,
            IMapper mapper)
        {
            _presentation = presentation;
            _mapper = mapper;

            HasMultiUserPermission = _presentation.HasMultiUserPermission;

            RefreshCommand = new MvxCommand(async () => await InitializeData());
        }

        public override void Prepare()
        {
            base.Prepare();
            // The entry is read once, here, so every later mapping uses the entry that was
            // selected when the view model was prepared.
            SelectedUur = _presentation.SelectedObservable;
        }

        protected override IList<IMvxCommand> InitializeCommands()
        {
            var commandList = base.InitializeCommands();

            // Both can-execute checks read CanExecuteActions, which Delete and Edit set to false
            // while they run.
            DeleteUurCommand = new MvxAsyncCommand(async () => await Delete(), () => CanExecuteActions);
            EditUurCommand = new MvxAsyncCommand(async () => await Edit(), () => CanExecuteActions);

            commandList.Add(DeleteUurCommand);
            commandList.Add(EditUurCommand);

            return commandList;
        }

        protected override Task InitializeDataTask()
        {
            UpdateUurDetails();

            return Task.CompletedTask;
        }

        protected override void InitializeToolbarItems()
        {
            // An item the user lacks permission for becomes null and is filtered out below. The
            // toolbar ends up with zero, one or two items, in the order Edit then Delete.
            var toolbarItemConfigs = new List<ToolbarItemConfig> {
                _presentation.CanEdit ? new ToolbarItemConfig
                {
                    Name = SharedTextSource.GetText("Edit"),
                    Icon = "edit_icon",
                    Command = EditUurCommand
                } : null,

                _presentation.CanDelete ? new ToolbarItemConfig
                {
                    Name = SharedTextSource.GetText("Delete"),
                    Icon = "delete_icon",
                    Command = DeleteUurCommand
                } : null,
            };

            var allowedToolbarItems = toolbarItemConfigs.FindAll(i => i != null);

            // The toolbar is cleared first, so calling this again does not add the items twice.
            ToolbarItems.Clear();
            ToolbarItems.AddRange(allowedToolbarItems);
        }

        private async Task Delete()
        {
            await SetCanExecuteActions(false);

            var confirmed = await UserDialogs.ConfirmAsync(string.Format(TextSource.GetText("RemoveConfirmMessage")));

            if (confirmed)
            {
                // The loading indicator covers only the delete call. It is hidden on both the
                // success path and the failure path.
                UserDialogs.ShowLoading();

                var result = await _presentation.DeleteUur(SelectedUur);

                if (result.Success)
                {
                    // Returns without switching the actions back on, because the page has been
                    // closed.
                    await Close();
                    UserDialogs.HideLoading();
                    return;
                }
                else
                {
                    UserDialogs.HideLoading();

                    await UserDialogs.AlertAsync(TextSource.GetText("RemoveFailedMessage"));
                }
            }

            // This is reached when the user cancels or the delete fails, so the actions become
            // usable again.
            await SetCanExecuteActions(true, 400);
        }

        private async Task Edit()
        {
            await SetCanExecuteActions(false);

            // The callback ignores the object it receives and remaps from SelectedUur, so any
            // change must already be on that same instance.
            var param = new UrenFormViewModel.Parameter
            {
                OnCompletionAction = (updatedUur) =>
                {
                    // Trigger update by updating Uur.
                    RaisePropertyChanged(() => SelectedUur);
                    UpdateUurDetails();
                }
            };

            await _presentation.OpenEditUur(SelectedUur, param);

            // The actions are switched back on only after the task from OpenEditUur has completed.
            await SetCanExecuteActions(true, 400);
        }

        private void UpdateUurDetails()
        {
            // Replaces Details with a fresh mapping each time, and SetProperty raises the change
            // notification.
            Details = _mapper.Map<Details>(SelectedUur);
        }
    }
}
