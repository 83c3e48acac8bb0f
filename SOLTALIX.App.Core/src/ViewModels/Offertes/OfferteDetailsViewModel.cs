/*
 * Shows one quote (Offerte) fetched by id, together with its lines, progress entries (Voortgang)
 * and appointments (Agenda), and lets the user change them through form view models. Prepare
 * stores the id, and InitializeDataTask loads the details first and then loads appointments and
 * progress in parallel. Each command opens a form and passes callbacks that either patch the local
 * collections in place or replace the whole Offerte with the one the presentation service returns.
 * Most actions switch CanExecuteActions off before navigating and back on afterwards with an
 * argument of 400.
 */
using Acr.UserDialogs;
using AutoMapper;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Observables.Details;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.Facturen;
using SOLTALIX.App.Core.Wrappers;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.ViewModels.Offertes
{
	/// <summary>
	/// Tagged as needing view permission on Offertes.
	/// </summary>
	[PermissionRequired(PermissionKey.Offertes, PermissionType.View)]
	public class OfferteDetailsViewModel : RefreshViewModelBase, IMvxViewModel<OfferteDetailsViewModel.Parameter>
	{
		private readonly IOffertesPresentation _presentation;
		private readonly IMapper _mapper;
		private readonly ISnackbar _snackbar;

		/// <summary>
		/// Holds the quote returned by the last successful service call. It is replaced as a whole
		/// and never edited field by field here.
		/// </summary>
		private Offerte _offerte;
		/// <summary>
		/// Set only in Prepare. Every service call and every form parameter uses it, so Prepare has
		/// to run before InitializeDataTask.
		/// </summary>
		private int _offerteId;
		private DetailsSection _basisgegevens;
		private IEnumerable<DetailItem> _collapsedBasisGegevens;
		private MvxObservableCollection<OfferteVoortgang> _voortgang;
		private MvxObservableCollection<ProductDienstRegel> _offerteRegels;
		private bool _basisGegevensExpanded;
		private MvxObservableCollection<OfferteAfspraak> _agenda;

		public IMvxCommand RefreshCommand { get; private set; }
		public IMvxAsyncCommand AddRegelCommand { get; set; }
		public IMvxAsyncCommand<ProductDienstRegel> RegelSelectedCommand { get; set; }
		/// <summary>
		/// This is a plain Action, not a command. The constructor sets it to an async lambda, so
		/// whoever invokes it does not wait for the reorder request to finish and does not see its
		/// exceptions.
		/// </summary>
		public Action DidChangeOfferteRegelsOrder { get; set; }
		public IMvxAsyncCommand AddVoortgangCommand { get; set; }
		public IMvxAsyncCommand EditOfferteCommand { get; private set; }
		public IMvxAsyncCommand DeleteOfferteCommand { get; private set; }
		public IMvxAsyncCommand DownloadOfferteCommand { get; private set; }
		public IMvxAsyncCommand AddAfspraakCommand { get; set; }
		public IMvxAsyncCommand<OfferteAfspraak> AfspraakSelectedCommand { get; set; }
		public IMvxAsyncCommand<OfferteVoortgang> VoortgangSelectedCommand { get; set; }
		public IMvxCommand CollapsedBasisGegevensTapped { get; set; }
		/// <summary>
		/// Reads Offerte, so it fails until the details have loaded. The Offerte setter raises
		/// change notification for it, because it has no setter of its own.
		/// </summary>
		public bool IsInclusiefBtw => Offerte.InclusiefExclusiefBtw == InclusiefExclusiefBtw.InclusiefBtw;
		/// <summary>
		/// This command is private. The only way to reach it is the mail toolbar item.
		/// </summary>
		private IMvxAsyncCommand MailOfferteCommand { get; set; }
		/// <summary>
		/// Assigned from outside. Every call uses ?., so scrolling does nothing until something
		/// sets it, and the argument is one of the ScrollTo constants below.
		/// </summary>
		public IMvxCommand<int> ScrollCommand { get; set; }

		/// <summary>
		/// A new binder is created on every read of the property.
		/// </summary>
		public override IMvxLanguageBinder TextSource => new EbLanguageBinder("SOLTALIX.App", "Offertes");
		public IMvxLanguageBinder FacturenTextSource => new EbLanguageBinder("SOLTALIX.App", "Facturen");

		public DetailsSection Basisgegevens
		{
			get => _basisgegevens;
			set => SetProperty(ref _basisgegevens, value, () => Basisgegevens);
		}

		public bool BasisGegevensExpanded
		{
			get => _basisGegevensExpanded;
			set => SetProperty(ref _basisGegevensExpanded, value, () => BasisGegevensExpanded);
		}

		public Offerte Offerte
		{
			get => _offerte;
			set
			{
				SetProperty(ref _offerte, value, () => Offerte);
				// IsInclusiefBtw is derived from Offerte, so bindings must be told that it changed
				// whenever Offerte is replaced.
				RaisePropertyChanged(() => IsInclusiefBtw);
			}
		}

		public IEnumerable<DetailItem> CollapsedBasisGegevens
		{
			get => _collapsedBasisGegevens;
			private set => SetProperty(ref _collapsedBasisGegevens, value, () => CollapsedBasisGegevens);
		}

		/// <summary>
		/// Gates tapping a line or a progress entry. Either edit or create permission is enough,
		/// which matches the rule for showing the mail toolbar item.
		/// </summary>
		public bool IsEditEnabled => _presentation.CanEdit || _presentation.CanCreate;

		public MvxObservableCollection<OfferteVoortgang> Voortgang
		{
			get => _voortgang;
			private set => SetProperty(ref _voortgang, value, () => Voortgang);
		}

		public MvxObservableCollection<ProductDienstRegel> OfferteRegels
		{
			get => _offerteRegels;
			set => SetProperty(ref _offerteRegels, value, () => OfferteRegels);
		}

		public MvxObservableCollection<OfferteAfspraak> Agenda
		{
			get => _agenda;
			private set => SetProperty(ref _agenda, value, () => Agenda);
		}

		/// <summary>
		/// Section ids passed to ScrollCommand after an item is added: lines, progress or
		/// appointments.
		/// </summary>
		public const int ScrollToRegels = 0;
		public const int ScrollToVoortgang = 1;
		public const int ScrollToAgenda = 2;

		public OfferteDetailsViewModel(IOffertesPresentation presentation, IMapper mapper, ISnackbar snackbar)
		{
			_presentation = presentation;
			_mapper = mapper;
			_snackbar = snackbar;

			// Wires the reorder callback once, at construction. It does not depend on the commands
			// being initialised.
			DidChangeOfferteRegelsOrder = async () => await UpdateOfferteRegelsVolgorde();
		}

		protected override IList<IMvxCommand> InitializeCommands()
		{
			var commands = base.InitializeCommands();

			// This is an MvxCommand around an async lambda, so executing it does not await
			// InitializeData. It also has no CanExecuteActions guard.
			RefreshCommand = new MvxCommand(async () => await InitializeData());

			AddRegelCommand = new MvxAsyncCommand(
				async () => await OpenAddRegelViewModel(),
				() => CanExecuteActions);

			RegelSelectedCommand = new MvxAsyncCommand<ProductDienstRegel>(
				async (regel) => await RegelSelected(regel),
				(regel) => CanExecuteActions);

			AddVoortgangCommand = new MvxAsyncCommand(
				async () => await OpenAddVoortgangViewModel(),
				() => CanExecuteActions);

			VoortgangSelectedCommand = new MvxAsyncCommand<OfferteVoortgang>(
				async (voortgang) => await OfferteVoortgangSelected(voortgang),
				(voortgang) => CanExecuteActions);

			EditOfferteCommand = new MvxAsyncCommand(
				async () => await Edit(),
				() => CanExecuteActions);

			DeleteOfferteCommand = new MvxAsyncCommand(
				async () => await Delete(),
				() => CanExecuteActions);

			MailOfferteCommand = new MvxAsyncCommand(
				async () => await OpenEmailViewModel(),
				() => CanExecuteActions);

			DownloadOfferteCommand = new MvxAsyncCommand(
				async () => await Download(),
				() => CanExecuteActions);

			// Only expands the section. Nothing in this class sets BasisGegevensExpanded back to
			// false.
			CollapsedBasisGegevensTapped = new MvxCommand(() => BasisGegevensExpanded = true);

			AddAfspraakCommand = new MvxAsyncCommand(
				async () => await OpenAddAgendaViewModel(),
				() => CanExecuteActions);

			AfspraakSelectedCommand = new MvxAsyncCommand<OfferteAfspraak>(
				async (afspraak) => await AfspraakSelected(afspraak),
				(afspraak) => CanExecuteActions);

			// Every command that is guarded by CanExecuteActions is registered with the base list.
			// CollapsedBasisGegevensTapped and ScrollCommand are left out.
			commands.AddRange(new[]
			{
				RefreshCommand,
				AddRegelCommand,
				RegelSelectedCommand,
				AddVoortgangCommand,
				VoortgangSelectedCommand,
				EditOfferteCommand,
				DeleteOfferteCommand,
				MailOfferteCommand,
				DownloadOfferteCommand,
				AddAfspraakCommand,
				AfspraakSelectedCommand
			});

			return commands;
		}

		public void Prepare(Parameter parameter)
		{
			_offerteId = parameter.OfferteId;
		}

		protected override async Task InitializeDataTask()
		{
			// The details must arrive first. UpdateOfferte with true builds the detail sections,
			// and appointments and progress are only fetched after a successful details call.
			var result = await _presentation.GetDetails(_offerteId);
			if (result.Success)
			{
				UpdateOfferte(result.Result, true);

				// The two loads run concurrently. Each one reports its own failure, so one failing
				// does not stop the other from filling its collection.
				await Task.WhenAll(GetAfspraken(), GetVoortgang());
			}
			else
			{
				ShowErrorResultIfUnsuccessful(result);
			}
		}

		protected override void InitializeToolbarItems()
		{
			// Download is always present and uses a literal name. Edit needs CanEdit, Mail needs
			// CanEdit or CanCreate, and Delete needs CanDelete. Items without permission become
			// null and are filtered out below.
			var toolbarItems = new List<ToolbarItemConfig>
			{
				new ToolbarItemConfig
				{
					Name = "Download",
					Icon = "download_icon",
					Command = DownloadOfferteCommand
				},
				_presentation.CanEdit ? new ToolbarItemConfig { Name = SharedTextSource.GetText("Edit"), Icon = "edit_icon", Command = EditOfferteCommand } : null,
				_presentation.CanEdit || _presentation.CanCreate ? new ToolbarItemConfig { Name = TextSource.GetText("EmailOfferteTitle"), Icon = "mail_icon", Command = MailOfferteCommand } : null,
				_presentation.CanDelete ? new ToolbarItemConfig { Name = SharedTextSource.GetText("Delete"), Icon = "delete_icon", Command = DeleteOfferteCommand } : null
			}.Where(i => i != null).ToList();

			// Clearing first means calling this again replaces the toolbar instead of adding the
			// items a second time.
			ToolbarItems.Clear();
			ToolbarItems.AddRange(toolbarItems);
		}

		private async Task GetVoortgang()
		{
			var result = await _presentation.GetVoortgang(_offerteId);
			if (result.Success)
			{

				// The whole collection is replaced instead of being filled in place, so bindings
				// receive a property change rather than item changes.
				Voortgang = new MvxObservableCollection<OfferteVoortgang>(result.Result);
			}
			else
			{
				ShowErrorResultIfUnsuccessful(result);
			}
		}

		private async Task OpenAddRegelViewModel()
		{
			await SetCanExecuteActions(false);

			// Reuses the invoice-line form with IsOfferteRegel set. The quote's VAT setting and
			// date are passed so the form can calculate the line in the quote's context.
			var parameter = new Facturen.FactuurRegelFormViewModel.Parameter
			{
				OnCompletionAction = async (offerteRegel) => await CreateRegel(offerteRegel),
				FactuurInclusiefBtwSetting = Offerte.InclusiefExclusiefBtw,
				FactuurDatum = Offerte.Datum,
				IsOfferteRegel = true
			};
			await NavigationService.Navigate<Facturen.FactuurRegelFormViewModel, Facturen.FactuurRegelFormViewModel.Parameter>(parameter);

			await SetCanExecuteActions(true, 400);
		}

		private async Task OpenAddVoortgangViewModel()
		{
			await SetCanExecuteActions(false);

			var parameter = new OfferteVoortgangFormViewModel.Parameter
			{
				OfferteId = _offerteId,
				Mode = FormMode.Create,
				OnCompletionAction = OnVoortgangCreated
			};
			await NavigationService.Navigate<OfferteVoortgangFormViewModel, OfferteVoortgangFormViewModel.Parameter>(parameter);

			await SetCanExecuteActions(true, 400);
		}

		private async Task OfferteVoortgangSelected(OfferteVoortgang voortgang)
		{
			// Without edit or create rights the tap is ignored silently.
			if (!IsEditEnabled)
			{
				return;
			}

			await SetCanExecuteActions(false);

			var parameter = new OfferteVoortgangFormViewModel.Parameter
			{
				OfferteId = _offerteId,
				Mode = FormMode.Edit,
				OnDeletedAction = OnVoortgangDeleted,
				OfferteVoortgangId = voortgang.Id,
				OnCompletionAction = OnVoortgangEdited
			};
			await NavigationService.Navigate<OfferteVoortgangFormViewModel, OfferteVoortgangFormViewModel.Parameter>(parameter);

			await SetCanExecuteActions(true, 400);
		}

		private void OnVoortgangCreated(OfferteVoortgang voortgang)
		{
			if (voortgang != null)
			{
				// New progress entries go to the top of the list, and the list then scrolls to the
				// progress section.
				Voortgang.Insert(0, voortgang);

				_snackbar.ShowSnackbar(TextSource.GetText("VoortgangAdded"), SnackbarDuration.Long);

				ScrollCommand?.Execute(ScrollToVoortgang);
			}
		}

		private void OnVoortgangEdited(OfferteVoortgang voortgang)
		{
			if (voortgang != null)
			{
				// An edited entry replaces the one with the same Id at the same position. For
				// example, Id 7 at index 2 is removed and the new object is put back at 2. If no
				// entry matches, it is inserted at index 0.
				var originalVoortgang = Voortgang.FirstOrDefault(v => v.Id == voortgang.Id);
				var originalVoortgangIndex = 0;
				if (originalVoortgang != null)
				{
					originalVoortgangIndex = Voortgang.IndexOf(originalVoortgang);
					Voortgang.Remove(originalVoortgang);
				}
				Voortgang.Insert(originalVoortgangIndex, voortgang);

				_snackbar.ShowSnackbar(TextSource.GetText("VoortgangEdited"), SnackbarDuration.Long);
			}
		}

		/// <summary>
		/// The deletion snackbar appears even when no entry with that id is in the local list.
		/// </summary>
		private void OnVoortgangDeleted(int voortgangId)
		{
			var voortgang = Voortgang.FirstOrDefault(v => v.Id == voortgangId);
			if (voortgang != null)
			{
				Voortgang.Remove(voortgang);
			}

			_snackbar.ShowSnackbar(TextSource.GetText("VoortgangDeleted"), SnackbarDuration.Long);
		}

		private async Task RegelSelected(ProductDienstRegel offerteRegel)
		{
			if (!IsEditEnabled)
			{
				return;
			}

			// Unlike the other form openers, this one does not switch CanExecuteActions. The
			// delete callback captures the tapped line, not the line the form returns.
			var updateParameter = new Facturen.FactuurRegelFormViewModel.Parameter
			{
				FactuurRegel = offerteRegel,
				OnCompletionAction = async (regel) => await UpdateRegel(regel),
				OnDeleteAction = async () => await DeleteRegel(offerteRegel),
				FactuurInclusiefBtwSetting = Offerte.InclusiefExclusiefBtw,
				FactuurDatum = Offerte.Datum,
				IsOfferteRegel = true
			};
			await NavigationService.Navigate<Facturen.FactuurRegelFormViewModel, Facturen.FactuurRegelFormViewModel.Parameter>(updateParameter);
		}

		private async Task CreateRegel(ProductDienstRegel offerteRegel)
		{
			try
			{
				// Volgorde is a string counted from Offerte.OfferteRegels, not from the bound
				// collection. With 3 existing lines the new line gets "4".
				offerteRegel.Volgorde = $"{Offerte.OfferteRegels.Count() + 1}";
				var result = await _presentation.CreateOfferteRegel(_offerteId, offerteRegel);

				if (result.Success)
				{
					// Without the flag, only Offerte and OfferteRegels are refreshed. The detail
					// sections keep showing the values from the last full refresh.
					UpdateOfferte(result.Result);

					ScrollCommand?.Execute(ScrollToRegels);
				}
				else
				{
					ShowErrorResultIfUnsuccessful(result);
				}
			}
			catch (EbValidationException e)
			{
				// Only EbValidationException becomes an alert. Any other exception passes on to
				// the caller of the callback.
				UserDialogs.Alert(e.Message);
			}
		}

		private async Task UpdateRegel(ProductDienstRegel offerteRegel)
		{
			try
			{
				var result = await _presentation.UpdateOfferteRegel(_offerteId, offerteRegel);

				if (result.Success)
				{
					UpdateOfferte(result.Result);
				}
				else
				{
					ShowErrorResultIfUnsuccessful(result);
				}
			}
			catch (EbValidationException e)
			{
				UserDialogs.Alert(e.Message);
			}
		}

		private async Task DeleteRegel(ProductDienstRegel offerteRegel)
		{
			try
			{
				var result = await _presentation.DeleteOfferteRegel(_offerteId, offerteRegel.Id);
				if (result.Success)
				{
					UpdateOfferte(result.Result);
				}
				else
				{
					ShowErrorResultIfUnsuccessful(result);
				}
			}
			catch (EbValidationException e)
			{
				UserDialogs.Alert(e.Message);
			}
		}

		/// <summary>
		/// Always rebuilds OfferteRegels from the new quote, so local reordering is lost. Detail
		/// sections are rebuilt only when updateDetailSections is true, which happens on the
		/// initial load and after editing the quote itself.
		/// </summary>
		private void UpdateOfferte(Offerte offerte, bool updateDetailSections = false)
		{
			Offerte = offerte;
			OfferteRegels = Offerte.OfferteRegels.ToMvxObservableCollection();

			if (updateDetailSections)
			{
				var detailsForScreen = _mapper.Map<Details>(Offerte);

				// Only the first mapped section is used as Basisgegevens.
				Basisgegevens = detailsForScreen.Sections.FirstOrDefault();

				string[] propertyNames = { nameof(Offerte.RelatieNaam), nameof(Offerte.Datum) };

				// The collapsed view shows just the relation name and date items. The Where is
				// lazy, so it is evaluated each time the sequence is enumerated.
				CollapsedBasisGegevens = Basisgegevens.DetailItems.Where(i => propertyNames.Contains(i.PropertyName));
			}
		}

		/// <summary>
		/// Renumbers the lines as "1".."n" in the order they now have in the bound OfferteRegels, and
		/// sends only the lines whose stored Volgorde differs. For example, swapping lines 2 and 3
		/// sends two lines. Moving the third line to the top sends all three. The comparison is on
		/// strings, so a stored "01" at position 1 also counts as changed. An empty list still
		/// results in a call, with no lines in it.
		/// </summary>
		private async Task UpdateOfferteRegelsVolgorde()
		{
			var updatedRegels = new List<ProductDienstRegel>();
			for (var i = 0; i < OfferteRegels.Count; i++)
			{
				var regel = OfferteRegels[i];
				var volgordeString = $"{i + 1}";
				if (volgordeString != regel.Volgorde)
				{
					// The bound line objects get their new Volgorde before the request is sent. If
					// the request fails, the local lines keep the new numbers.
					regel.Volgorde = volgordeString;
					updatedRegels.Add(regel);
				}
			}

			var result = await _presentation.UpdateMultipleOfferteRegels(_offerteId, updatedRegels);
			if (result.Success)
			{
				// Only Offerte is replaced here. OfferteRegels is not rebuilt, so the order the
				// user sees stays as they arranged it.
				Offerte = result.Result;
			}
			else
			{
				ShowErrorResultIfUnsuccessful(result);
			}
		}

		private async Task Edit()
		{
			await SetCanExecuteActions(false);

			var parameter = new OfferteFormViewModel.Parameter()
			{
				OnCompletionAction = (offerte) => UpdateOfferte(offerte, true),
				Offerte = Offerte,
				FormMode = FormMode.Edit
			};
			await NavigationService.Navigate<OfferteFormViewModel, OfferteFormViewModel.Parameter>(parameter);

			await SetCanExecuteActions(true, 400);
		}

		private async Task Delete()
		{
			await SetCanExecuteActions(false);

			// If the user declines the confirmation, nothing happens apart from switching actions
			// back on.
			if (await UserDialogs.ConfirmAsync(TextSource.GetText("ConfirmDeleteMessage")))
			{
				UserDialogs.ShowLoading();
				var result = await _presentation.Delete(_offerteId);

				if (result.Success)
				{
					// The screen closes before the snackbar is shown and the loading indicator is
					// hidden.
					await Close();
					_snackbar.ShowSnackbar(TextSource.GetText("OfferteDeleted"), SnackbarDuration.Long);
					UserDialogs.HideLoading();
				}
				else
				{
					UserDialogs.HideLoading();
					// Shows the server's error message, or a localized fallback when there is
					// none.
					await UserDialogs.AlertAsync(result.ErrorMessage ?? TextSource.GetText("RemoveFailedMessage"));
				}
			}

			await SetCanExecuteActions(true, 400);
		}

		private async Task OpenEmailViewModel()
		{
			// This opener does not switch CanExecuteActions either. The callback receives the
			// progress list as it stands after the quote is mailed.
			var parameter = new EmailOfferteViewModel.Parameter
			{
				OfferteId = _offerteId,
				RelatieId = Offerte.RelatieId,
				OnCompletionAction = OnOfferteEmailedCompletion
			};
			await NavigationService.Navigate<EmailOfferteViewModel, EmailOfferteViewModel.Parameter>(parameter);
		}
		private async Task Download()
		{
			await SetCanExecuteActions(false);

			// The finally block hides the loading indicator and switches actions back on even when
			// OpenPdf throws. The exception still passes on.
			try
			{
				UserDialogs.ShowLoading();

				await _presentation.OpenPdf(Offerte);
			}
			finally
			{
				UserDialogs.HideLoading();
				await SetCanExecuteActions(true, 400);
			}
		}

		private async Task GetAfspraken()
		{
			var result = await _presentation.GetAfspraken(_offerteId);
			if (result.Success)
			{

				Agenda = new MvxObservableCollection<OfferteAfspraak>(result.Result);
			}
			else
			{
				ShowErrorResultIfUnsuccessful(result);
			}
		}

		private async Task OpenAddAgendaViewModel()
		{
			await SetCanExecuteActions(false);

			var parameter = new OfferteAfspraakFormViewModel.Parameter
			{
				OfferteId = _offerteId,
				Mode = FormMode.Create,
				OnCompleteAction = (afspraak) =>
				   {
					   // A null result means nothing was created, so neither the list nor the
					   // snackbar changes.
					   if (afspraak != null)
					   {
						   AddAfspraakToAgenda(afspraak);

						   _snackbar.ShowSnackbar(TextSource.GetText("AddedAfspraak"), SnackbarDuration.Long);
					   }
				   }
			};
			await NavigationService.Navigate<OfferteAfspraakFormViewModel, OfferteAfspraakFormViewModel.Parameter>(parameter);

			await SetCanExecuteActions(true, 400);
		}

		private async Task AfspraakSelected(OfferteAfspraak afspraak)
		{
			await SetCanExecuteActions(false);

			var parameter = new OfferteAfspraakFormViewModel.Parameter
			{
				OfferteId = _offerteId,
				Mode = FormMode.Edit,
				OnCompleteAction = (editedAfspraak) =>
				  {
					  if (editedAfspraak != null)
					  {
						  // Uses the same replace-in-place rule as edited progress entries: same
						  // index if the Id is found, otherwise index 0.
						  var originalAfspraak = Agenda.FirstOrDefault(v => v.Id == editedAfspraak.Id);
						  var originalAfspraakIndex = 0;
						  if (originalAfspraak != null)
						  {
							  originalAfspraakIndex = Agenda.IndexOf(originalAfspraak);
							  Agenda.Remove(originalAfspraak);
						  }
						  Agenda.Insert(originalAfspraakIndex, editedAfspraak);

						  _snackbar.ShowSnackbar(TextSource.GetText("EditedAfspraak"), SnackbarDuration.Long);
					  }
				  },
				OnDeleteAction = (afspraakId) =>
				  {
					  // The removal snackbar appears even if the appointment was not in the local
					  // list.
					  var afspraak = Agenda.FirstOrDefault(v => v.Id == afspraakId);

					  if (afspraak != null)
					  {
						  Agenda.Remove(afspraak);
					  }

					  _snackbar.ShowSnackbar(TextSource.GetText("RemovedAfspraak"), SnackbarDuration.Long);
				  },
				OfferteAfspraak = afspraak
			};
			await NavigationService.Navigate<OfferteAfspraakFormViewModel, OfferteAfspraakFormViewModel.Parameter>(parameter);

			await SetCanExecuteActions(true, 400);
		}

		private void OnOfferteEmailedCompletion(IList<OfferteVoortgang> updatedVoortgang)
		{
			// A null or empty result leaves the current progress list untouched. The snackbar is
			// shown in every case.
			if (updatedVoortgang != null && updatedVoortgang.Any())
			{
				Voortgang = updatedVoortgang.ToMvxObservableCollection();
			}

			_snackbar.ShowSnackbar(TextSource.GetText("OfferteEmailed"), SnackbarDuration.Long);
		}

		private void AddAfspraakToAgenda(OfferteAfspraak afspraak)
		{
			// The appointment is appended first. The list is then rebuilt in descending Datum
			// order, so the newest date comes first wherever the appointment lands.
			Agenda.Add(afspraak);
			//Resort afspraken based on date to get separation per day in collectionview
			Agenda = new MvxObservableCollection<OfferteAfspraak>(Agenda.OrderByDescending(x => x.Datum));

			ScrollCommand?.Execute(ScrollToAgenda);
		}

		/// <summary>
		/// Navigation parameter. OfferteId selects the quote to load.
		/// </summary>
		public class Parameter
		{
			public int OfferteId { get; set; }
		}
	}
}
