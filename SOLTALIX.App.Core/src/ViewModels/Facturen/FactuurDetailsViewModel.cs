/*
 * Shows one invoice, chosen by the id given to Prepare. InitializeDataTask loads it through the
 * presentation layer and maps it into a Details observable for the view. The toolbar is built from
 * the presentation's edit, create and delete rights and from whether any email templates exist.
 * Each action first calls SetCanExecuteActions with no arguments, then calls it again with true
 * and 400 once its dialog or navigation returns. The edit, duplicate and email flows pass
 * callbacks that replace SelectedFactuur and remap Details when a changed invoice comes back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AutoMapper;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Observables.Details;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Facturen
{
    [PermissionRequired(PermissionKey.Facturen, PermissionType.View)]
    public class FactuurDetailsViewModel : RefreshViewModelBase, 
		IMvxViewModel<FactuurDetailsViewModel.Parameter>
    {
		public class Parameter
		{
			public int FactuurId { get; set; }
		}

		private int _factuurId;
		private Factuur _selectedFactuur;
		private Observables.Details.Details _details;
		/// <summary>
		/// Stays false until UpdateHasEmailFactuurSjablonen completes, so a toolbar built before
		/// then has no mail item.
		/// </summary>
		private bool _hasEmailFactuurSjablonen;

		private readonly IFacturenPresentation _presentation;
		private readonly IMapper _mapper;
		private readonly IRelatieService _relatieService;
		private readonly IPickerItemService _pickerItemService;

		public IMvxCommand RefreshCommand { get; private set; }

		public IMvxAsyncCommand DeleteFactuurCommand { get; private set; }
		public IMvxAsyncCommand EditFactuurCommand { get; private set; }
		public IMvxAsyncCommand DownloadFactuurCommand { get; private set; }
		public IMvxAsyncCommand DuplicateFactuurCommand { get; private set; }
		
		/// <summary>
		/// This command is reachable only through the toolbar item and the command list built in
		/// InitializeCommands.
		/// </summary>
		private IMvxAsyncCommand MailFactuurCommand { get; set; }

		public Factuur SelectedFactuur
		{
			get => _selectedFactuur;
			set
			{
				SetProperty(ref _selectedFactuur, value);
				// IsInclusiefBtw is computed from _selectedFactuur, so it must be raised here
				// whenever the invoice is replaced.
				RaisePropertyChanged(() => IsInclusiefBtw);
			}
		}

		public Observables.Details.Details Details
		{
			get => _details;
			set => SetProperty(ref _details, value);
		}
		
		/// <summary>
		/// This is true only when a last section exists and its Even is false. A null Details or an
		/// empty section list gives false.
		/// </summary>
		public bool FactuurRegelsEven => Details?.Sections?.LastOrDefault()?.Even == false;

		public override IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Facturen");

		public bool IsInclusiefBtw => _selectedFactuur?.InclusiefExclusiefBtw == Models.Enums.InclusiefExclusiefBtw.InclusiefBtw;

        public FactuurDetailsViewModel(IFacturenPresentation presentation, IMapper mapper, IRelatieService relatieService, 
			IPickerItemService pickerItemService)
		{
			_presentation = presentation;
			_mapper = mapper;
			_relatieService = relatieService;
			_pickerItemService = pickerItemService;

            // The async lambda runs inside a synchronous MvxCommand, so executing the command does
            // not wait for InitializeData to finish.
            RefreshCommand = new MvxCommand(async () => await InitializeData());
		}
		
		public void Prepare(Parameter parameter)
		{
			// Prepare must run before data loading, because InitializeDataTask reads _factuurId.
			_factuurId = parameter.FactuurId;
		}

		public override async Task Initialize()
		{
			await base.Initialize();
			// The template check runs after base initialisation and then rebuilds the toolbar so
			// the mail item can appear.
			await UpdateHasEmailFactuurSjablonen();
		}
		
		protected override IList<IMvxCommand> InitializeCommands()
		{
			var commands = base.InitializeCommands();
			
			// The toolbar configs copy these property values when they are built, so a toolbar
			// built before this method would hold null commands.
			EditFactuurCommand = new MvxAsyncCommand(async () => await Edit(), () => CanExecuteActions);
			DeleteFactuurCommand = new MvxAsyncCommand(async () => await Delete(), () => CanExecuteActions);
			DownloadFactuurCommand = new MvxAsyncCommand(async () => await Download(), () => CanExecuteActions);
			DuplicateFactuurCommand = new MvxAsyncCommand(async () => await Duplicate(), () => CanExecuteActions);

			MailFactuurCommand = new MvxAsyncCommand(async () => await OpenEmailViewModel(), () => CanExecuteActions);

			commands.AddRange(new []
			{
				EditFactuurCommand,
				DeleteFactuurCommand,
				DownloadFactuurCommand,
				DuplicateFactuurCommand,
				MailFactuurCommand
			});

			return commands;
		}

		protected override async Task InitializeDataTask()
		{
			var result = await _presentation.GetDetails(_factuurId);

			// When loading fails, the previous invoice and its details stay in place.
			if (result.Success)
			{
				SelectedFactuur = result.Result;
				UpdateFactuurDetails();

				await RaisePropertyChanged(() => FactuurRegelsEven);
			}
		}

		protected override void InitializeToolbarItems()
		{
			// Each conditional entry yields null when its right is missing, and the trailing Where
			// drops those entries. For example, with CanEdit true, CanCreate and CanDelete false,
			// and templates present, the toolbar shows Download, Edit and Email.
			var items = new List<ToolbarItemConfig>
			{
				new ToolbarItemConfig
				{
					Name = "Download",
					Icon = "download_icon",
					Command = DownloadFactuurCommand,
				},
                _presentation.CanEdit ? 
				new ToolbarItemConfig 
				{
                    Name = SharedTextSource.GetText("Edit"),
					Icon = "edit_icon",
					Command = EditFactuurCommand 
				} : default,
				_hasEmailFactuurSjablonen && (_presentation.CanEdit || _presentation.CanCreate) ? 
				new ToolbarItemConfig 
				{
					Name = TextSource.GetText("EmailFactuurTitle"),
					Icon = "mail_icon",
					Command = MailFactuurCommand 
				} : default,
                 _presentation.CanCreate ? 
				new ToolbarItemConfig 
				{
                    Name = SharedTextSource.GetText("Duplicate"),
					Icon = "copy_icon",
					Command = DuplicateFactuurCommand 
				} : default,
                _presentation.CanDelete ? 
				new ToolbarItemConfig 
				{
                    Name = SharedTextSource.GetText("Delete"),
					Icon = "delete_icon",
					Command = DeleteFactuurCommand 
				} : default
			}.Where(i => i != null).ToList();

			// Clearing first lets repeated calls replace the items instead of appending
			// duplicates.
			ToolbarItems.Clear();
			ToolbarItems.AddRange(items);
		}

		private async Task Edit()
		{
			await SetCanExecuteActions();

			// _factuurId stays unchanged because the edited invoice keeps its id. When
			// directMailen is set, the email is sent and its result flows back through
			// UpdateFactuurAfterEmail.
			FactuurFormViewModel.OnSaveFactuurDelegate onClose = async (editedFactuur, directMailen, emailAddress) =>
			{
				SelectedFactuur = editedFactuur;
				UpdateFactuurDetails();

				if (directMailen)
				{
					await _presentation.EmailFactuur(editedFactuur.Id, emailAddress, false, UpdateFactuurAfterEmail);
				}
			};

			await _presentation.OpenEdit(_factuurId, onClose);
			// Actions are re-enabled after OpenEdit returns, whether or not the save callback ran.
			await SetCanExecuteActions(true, 400);
		}

		private void UpdateFactuurAfterEmail(Models.Factuur updatedFactuur)
		{
			// A null value means no updated invoice came back, so the current one is kept.
			if (updatedFactuur != null)
			{
				SelectedFactuur = updatedFactuur;
				UpdateFactuurDetails();
			}
		}

		private async Task UpdateHasEmailFactuurSjablonen()
		{
			var result = await _pickerItemService.GetPickerItems(PickerItemType.EmailFactuurSjablonen);
			// The mail option requires both a successful call and at least one template.
			_hasEmailFactuurSjablonen = result.Success && result.Result.Count > 0;

			InitializeToolbarItems();
		}

		private void UpdateFactuurDetails()
		{
			Details = _mapper.Map<Observables.Details.Details>(SelectedFactuur);
		}

		private async Task Delete()
		{
			await SetCanExecuteActions();

			// If the user declines, the code skips straight to re-enabling the actions.
			if (await UserDialogs.ConfirmAsync(TextSource.GetText("ConfirmDeleteMessage")))
			{
				UserDialogs.ShowLoading();

				var result = await _presentation.Delete(_factuurId);
				if (result.Success)
				{
					// On success the page closes and the method returns without re-enabling the
					// actions.
					await Close();
					UserDialogs.HideLoading();
					return;
				}
				else
				{
					UserDialogs.HideLoading();
					// The localised fallback is used when the service gives no error message.
					await UserDialogs.AlertAsync(result.ErrorMessage ?? TextSource.GetText("RemoveFailedMessage"));
				}
			}

			await SetCanExecuteActions(true, 400);
		}
		
		private async Task Download()
		{
			await SetCanExecuteActions();

			// The finally block hides the loading indicator and re-enables actions even when
			// OpenPdf throws.
			try
			{
				UserDialogs.ShowLoading();
				await _presentation.OpenPdf(SelectedFactuur);
			}
			finally
			{
				UserDialogs.HideLoading();
				await SetCanExecuteActions(true, 400);
			}
		}
		
		private async Task Duplicate()
		{
			await SetCanExecuteActions();

			FactuurFormViewModel.OnSaveFactuurDelegate onClose = async (createdFactuur, directMailen, emailAddress) =>
			{
				SelectedFactuur = createdFactuur;
				// The page now tracks the copy, so later edit, delete, duplicate and email actions
				// target the new invoice id.
				_factuurId = createdFactuur.Id;

				UpdateFactuurDetails();
				
				if (directMailen)
				{
					await _presentation.EmailFactuur(createdFactuur.Id, emailAddress, false, UpdateFactuurAfterEmail);
				}
			};

			await _presentation.OpenDuplicate(_factuurId, onClose);
			await SetCanExecuteActions(true, 400);
		}

		private async Task OpenEmailViewModel()
		{
			await UserDialogs.ShowDefaultLoading();

			var relatie = await GetRelatie(SelectedFactuur.RelatieId);
			// EmailFacturen is preferred and Email is the fallback. When no relatie is found, the
			// address is null.
			var emailAddress = string.IsNullOrEmpty(relatie?.EmailFacturen) ? relatie?.Email : relatie?.EmailFacturen;
			UserDialogs.HideLoading();
			await _presentation.EmailFactuur(_factuurId, emailAddress, false, UpdateFactuurAfterEmail, true);
		}

		private async Task<Relatie> GetRelatie(int relatieId)
		{
			// The stored copy is used only when it exists and HasCompleteDetails is true;
			// otherwise the details are fetched. A failed fetch returns null.
			var relatie = _relatieService.GetItemByIdFromStorage(relatieId);
			if (relatie == null || !relatie.HasCompleteDetails)
			{
				var result = await _relatieService.GetDetails(relatieId);
				if (!result.Success)
				{
					return null;
				}

				relatie = result.Result;
			}

			return relatie;
		}
    }
}
