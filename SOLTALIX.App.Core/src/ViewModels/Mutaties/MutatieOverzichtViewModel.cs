/*
 * Drives the mutaties overview tab: it builds a filter form, turns the saved filter into removable
 * chips, and passes refresh, paging, filtering and creation to the injected presentation. The
 * constructor builds the form and starts loading BTW codes without waiting. The filter command
 * opens FilterViewModel on that same form instance; completing it runs ApplyFilter, which cancels,
 * saves the filter, rebuilds the toolbar and chips, and then refreshes. Removing a chip clears the
 * related values and runs ApplyFilter again. The add command shows an action sheet whose options
 * call Presentation.NewMutatie.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Helpers;
using SOLTALIX.App.Core.Forms.Mutaties;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.TextProviders;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Mutaties
{
  [PermissionRequired(PermissionKey.Mutaties, PermissionType.View)]
  [TextResource]
  public class MutatieOverzichtViewModel : TabViewModelBase
  {
    private IMutatiePresentation _presentation;
    private readonly IPickerItemService _pickerItemService;
    private MvxObservableCollection<IFormField> _filterChips;

    private readonly bool _useMemoriaalEnabled;

    /// <summary>
    /// Each read creates a new binder for the "Mutaties" section, so no instance is shared between
    /// calls.
    /// </summary>
    private IMvxLanguageBinder MutatiesTextSource => new EbLanguageBinder("SOLTALIX.App", "Mutaties");

    public string Title => TextSource.GetText("Title");
    public bool AddButtonVisible => Presentation.CanCreate;
    public IMvxCommand RefreshCommand { get; private set; }
    public IMvxCommand LoadMoreCommand { get; private set; }
    public IMvxCommand ChipRemovedCommand { get; private set; }
    public IMvxAsyncCommand FilterMutatiesCommand { get; private set; }
    public IMvxAsyncCommand<string> SearchCommand { get; private set; }
    public IMvxAsyncCommand AddMutatieCommand { get; private set; }

    public IMutatiePresentation Presentation
    {
      get => _presentation;
      set => SetProperty(ref _presentation, value);
    }

    public MutatiesFilterForm FilterForm { get; set; }

    public MvxObservableCollection<IFormField> FilterChips
    {
      get => _filterChips;
      set => SetProperty(ref _filterChips, value);
    }

    public override string TabTitle => Title;

    public MutatieOverzichtViewModel(IMutatiePresentation presentation, IPickerItemService pickerItemService, IUserService userService)
    {
      Presentation = presentation;
      _pickerItemService = pickerItemService;

      // Read once at construction, so the Memoriaal option in ShowAddAction does not follow later
      // changes to the setting.
      _useMemoriaalEnabled = userService.LoggedInUser.UserSettings.UseMemoriaal;
      
      CreateFilterForm();
    }

    protected override async Task InitializeDataTask()
    {
      UpdateFilterChips();

      // Chips are built before Presentation.Initialize is awaited, so they come from whatever
      // filter the presentation already holds.
      await Presentation.Initialize();
    }

    protected override void InitializeToolbarItems()
    {
      // Called again from ApplyFilter, so the filter toolbar item reflects the newly saved
      // MutatieFilter.
      ToolbarItems.AddOrUpdateFilterToolbarItem(FilterMutatiesCommand, Presentation.MutatieFilter);
    }

    protected override IList<IMvxCommand> InitializeCommands()
    {
      var commands = base.InitializeCommands();

      // Reruns the whole InitializeData, so a pull-to-refresh also rebuilds the chips.
      RefreshCommand = new MvxCommand(async () => await InitializeData());
      LoadMoreCommand = new MvxCommand(async () => await Presentation.LoadMore());
      // The removal handler runs only while CanExecuteActions is true; Refresh re-raises
      // CanExecuteChanged so this guard is evaluated again.
      ChipRemovedCommand = new MvxCommand<IFormField>((formField) => FilterChipRemoved(formField), formField => CanExecuteActions);
      FilterMutatiesCommand = new MvxAsyncCommand(FilterMutaties, () => CanExecuteActions);
      // The typed query is not forwarded; a search reloads through InitializeData in the same way
      // as RefreshCommand.
      SearchCommand = new MvxAsyncCommand<string>(Search);
      AddMutatieCommand = new MvxAsyncCommand(ShowAddAction, () => CanExecuteActions);

      commands.AddRange(RefreshCommand,
        LoadMoreCommand,
        ChipRemovedCommand,
        FilterMutatiesCommand,
        SearchCommand,
        AddMutatieCommand);

      return commands;
    }

    private async Task FilterMutaties()
    {
      // Reloads the form from the saved filter first, so unsaved edits from an earlier visit are
      // dropped before the form is shown.
      UpdateFilterForm();
      
      // The filter screen edits FilterForm directly; cancelling reloads it from the saved filter
      // so abandoned edits do not stay on the form.
      var parameter = new FilterViewModel.Parameter
      {
        FilterForm = FilterForm,
        OnCompletion = async (form) => await ApplyFilter(),
        OnCancel = (form) => UpdateFilterForm()
      };
      await NavigationService.Navigate<FilterViewModel, FilterViewModel.Parameter>(parameter);
    }

    private void UpdateFilterForm()
    {
      // With no saved filter, the form falls back to sorting by MutatieNummer descending, which
      // matches the defaults given to SortBy and SortDirection in CreateFilterForm.
      FilterForm.UpdateFormValues(Presentation.MutatieFilter ?? new MutatieFilter {SortBy = MutatieSortOptions.MutatieNummer, SortDirection = ListSortDirection.Descending});
    }

    private async Task ApplyFilter()
    {
      // Order matters: the filter is saved from the form before the toolbar and chips are rebuilt,
      // because both read Presentation.MutatieFilter.
      Presentation.Cancel();
      Presentation.SaveFilter(FilterForm);

      InitializeToolbarItems();
      UpdateFilterChips();

      await Refresh();
    }

    private async Task Search(string query)
    {
      await InitializeData();
    }

    private void CreateFilterForm()
    {
      FilterForm = new MutatiesFilterForm
      {
        PeriodHeader = new FormSubHeader(MutatiesTextSource.GetText("Datum")) {IsFirstItem = true},
        Period = new PeriodFormField {StartDateLabel = SharedTextSource.GetText("From"), EndDateLabel = SharedTextSource.GetText("To"), CanClearValue = true},
        
        MutatieNummerHeader = new FormSubHeader(MutatiesTextSource.GetText("MutatieNummer")),
        MutatieNummerVan = new DoubleFormField
        {
          PropertyName = nameof(MutatiesFilterForm.MutatieNummerVan),
          Label = TextSource.GetText("MutatieVan"),
          DisplayNameFunc = formValue => $"{TextSource.GetText("MutatieVan")}: {formValue}"
        },
        MutatieNummerTot = new DoubleFormField
        {
          PropertyName = nameof(MutatiesFilterForm.MutatieNummerTot),
          Label = TextSource.GetText("MutatieTot"),
          DisplayNameFunc = formValue => $"{TextSource.GetText("MutatieTot")}: {formValue}"
        },

        BedragHeader = new FormSubHeader(MutatiesTextSource.GetText("Bedrag")),
        BedragVan = new CurrencyFormField
        {
          PropertyName = nameof(MutatiesFilterForm.BedragVan),
          Label = TextSource.GetText("BedragVan"),
          DisplayNameFunc = formValue => $"{TextSource.GetText("BedragVan")}: {formValue}",
          Validators = new List<FormFieldValidator<double?>>
          {
            FormFieldValidator.MaxDoubleValidator(MutatiesFilterForm.MaxBedrag),
            FormFieldValidator.MinDoubleValidator(MutatiesFilterForm.MinBedrag)
          }
        },
        BedragTot = new CurrencyFormField
        {
          PropertyName = nameof(MutatiesFilterForm.BedragTot),
          Label = TextSource.GetText("BedragTot"),
          DisplayNameFunc = formValue => $"{TextSource.GetText("BedragTot")}: {formValue}",
          Validators = new List<FormFieldValidator<double?>>
          {
            FormFieldValidator.MaxDoubleValidator(MutatiesFilterForm.MaxBedrag),
            FormFieldValidator.MinDoubleValidator(MutatiesFilterForm.MinBedrag)
          }
        },

        OverigHeader = new FormSubHeader(string.Empty),
        SoortBoeking = FormFieldHelper.EnumFormField(MutatiesTextSource.GetText("SoortBoeking"), MutatiesTextSource, MutatieSoort.OpeningsSaldo),
        Relatie = new QueryablePickerFormField
        {
          Label = SharedTextSource.GetText("Relatie"),
          CanClearValue = true,
          QueryPickerItemsFunc = SearchRelaties,
          PickerItemType = PickerItemType.Relaties
        },
        BtwCode = new PickerFormField
        {
          PropertyName = nameof(MutatiesFilterForm.BtwCode),
          Label = MutatiesTextSource.GetText("BtwPercentage"),
          PickerItemType = PickerItemType.AllBtwCodes,
          CanClearValue = true
        },
        FactuurNummer = new FormField<string>
        {
          Label = MutatiesTextSource.GetText("FactuurNummer"),
          Validators = new List<FormFieldValidator<string>>
          {
            FormFieldValidator.MaxStringLengthValidator(MutatiesFilterForm.MaxLength50)
          }
        },
        Omschrijving = new FormField<string>
        {
          Label = MutatiesTextSource.GetText("Omschrijving"),
          Validators = new List<FormFieldValidator<string>>
          {
            FormFieldValidator.MaxStringLengthValidator(MutatiesFilterForm.MaxLength50)
          }
        },
        Boekstuk = new FormField<string>
        {
          Label = MutatiesTextSource.GetText("Boekstuk"),
          Validators = new List<FormFieldValidator<string>>
          {
            FormFieldValidator.MaxStringLengthValidator(MutatiesFilterForm.MaxLength50)
          }
        },

        SortHeader = new FormSubHeader(SharedTextSource.GetText("Sort")),
        SortBy = FormFieldHelper.EnumFormField(SharedTextSource.GetText("SortBy"), MutatiesTextSource, MutatieSortOptions.MutatieNummer),
        SortDirection = FormFieldHelper.ListSortDirectionFormField(ListSortDirection.Descending)
      };

      // ToString("D") gives the enum's numeric value as text, which is what the picker item Id is
      // compared against.
      FilterForm.SoortBoeking.PickerItems = FilterForm.SoortBoeking.PickerItems.Where(x => x.Id != MutatieSoort.OpeningsSaldo.ToString("D")); //openingssaldo enums may not be selected in the filter
      // The sort-by text combines the chosen option with the sort direction's display name, so one
      // chip shows both values.
      FilterForm.SortBy.DisplayNameFunc = formValue => SharedTextSource.GetText("SortByWithValues", formValue.DisplayName, FilterForm.SortDirection.DefaultDisplayName);
      // The SortBy text includes the direction, so a direction change raises DisplayName on SortBy
      // to refresh that text.
      FilterForm.SortDirection.OnValueChanged = () => FilterForm.SortBy.RaisePropertyChanged(nameof(IPickerItem.DisplayName));

      FilterForm.SoortBoeking.CanClearValue = true;
      
      // A constructor cannot await, so the load runs in the background and sets the BTW picker
      // items whenever it completes.
      Task.WhenAny(GetBtwCodes());
    }

    private void UpdateFilterChips()
    {
      // With no saved filter, chips become null, not an empty collection.
      if(Presentation.MutatieFilter == null)
      {
        FilterChips = null;
        return;
      }

      // Syncs the form with the saved filter so the chips show saved values, not pending edits.
      UpdateFilterForm();

      // A field becomes a chip only if it has a value. SortDirection is never a chip of its own,
      // because its value shows in the SortBy text. SortBy is hidden only when its Id is "0" and
      // the direction Id is "1". For example, SortBy Id "2" with direction "1" shows a SortBy
      // chip.
      FilterChips = FilterForm
        .Where(x => x.Value.HasValue && (x.Value != FilterForm.SortBy || FilterForm.SortBy.FormValue.Id != "0" || FilterForm.SortDirection.FormValue.Id != "1") && x.Value != FilterForm.SortDirection)
        .Select(x => x.Value)
        .ToMvxObservableCollection();
    }

    private void FilterChipRemoved(IFormField formField)
    {
      // Removing the sort chip also resets the direction, because that chip displays both values.
      if(formField == FilterForm.SortBy)
        FilterForm.SortDirection.SetToDefaultValue();
      
      if(formField == FilterForm.SoortBoeking)
        FilterForm.SoortBoeking.FormValue = null;

      // ApplyFilter is started but not awaited, so the command returns before the refresh
      // finishes.
      ApplyFilter().ConfigureAwait(false);
    }

    private async Task Refresh()
    {
      // Refreshing stays true for the whole presentation refresh and is cleared afterwards.
      Refreshing = true;

      await Presentation.Refresh();

      Refreshing = false;

      // The chip command's CanExecute depends on CanExecuteActions, so it is re-evaluated once
      // refreshing ends.
      ChipRemovedCommand.RaiseCanExecuteChanged();
    }

    private async Task<IEnumerable<IPickerItem>> SearchRelaties(string query)
    {
      // Feeds the Relatie picker as the user types, querying the service with the given text.
      ServiceResult<IList<PickerItem>> result = await _pickerItemService.SearchPickerItems(PickerItemType.Relaties, query);
      if(result.Success)
        return result.Result;

      // On failure the user sees the error, and the picker gets an empty list so it still has
      // items to bind to.
      UserDialogs.Alert(result.ErrorMessage);
      return new List<IPickerItem>();
    } 

    private async Task GetBtwCodes()
    {
      var btwCodesResult = await _pickerItemService.GetPickerItems(PickerItemType.AllBtwCodes);
      if(btwCodesResult.Success)
      {
        // BTW codes are ordered by ExtraInfoValue1 before they are given to the picker.
        FilterForm.BtwCode.PickerItems = btwCodesResult.Result.OrderBy(x => x.ExtraInfoValue1);
      }
      else
        ShowErrorResultIfUnsuccessful(btwCodesResult);
    }

    private Task ShowAddAction()
    {
      // Six mutatie kinds are always offered; Memoriaal is added only when the user's setting
      // allows it.
      var actions = new List<ActionSheetOption>
      {
        new ActionSheetOption(MutatiesTextSource.GetText("FactuurOntvangen"), () => Presentation.NewMutatie(MutatieSoort.FactuurOntvangen)),
        new ActionSheetOption(MutatiesTextSource.GetText("FactuurVerstuurd"), () => Presentation.NewMutatie(MutatieSoort.FactuurVerstuurd)),
        
        new ActionSheetOption(MutatiesTextSource.GetText("FactuurbetalingOntvangen"), () => Presentation.NewMutatie(MutatieSoort.FactuurbetalingOntvangen)),
        new ActionSheetOption(MutatiesTextSource.GetText("FactuurbetalingVerstuurd"), () => Presentation.NewMutatie(MutatieSoort.FactuurbetalingVerstuurd)),
        
        new ActionSheetOption(MutatiesTextSource.GetText("GeldOntvangen"), () => Presentation.NewMutatie(MutatieSoort.GeldOntvangen)),
        new ActionSheetOption(MutatiesTextSource.GetText("GeldUitgegeven"), () => Presentation.NewMutatie(MutatieSoort.GeldUitgegeven))
      };
      
      if(_useMemoriaalEnabled)
        actions.Add(new ActionSheetOption(MutatiesTextSource.GetText("Memoriaal"), () => Presentation.NewMutatie(MutatieSoort.Memoriaal)));

      var config = new ActionSheetConfig()
      {
        UseBottomSheet = true,
        Options = new List<ActionSheetOption>(actions)
      };

      // The sheet is shown without waiting for a choice; each option calls Presentation.NewMutatie
      // when tapped, so this method returns a completed task.
      UserDialogs.ActionSheet(config);

      return Task.CompletedTask;
    }
  }
}
