/*
 * Drives the screen for creating or editing one hours entry (Uur) through an UrenForm. Prepare
 * builds the form and switches to edit mode when the presentation holds a selected entry.
 * Initialize loads the picker lists, then applies next-entry defaults in add mode or fills the
 * form from the entry in edit mode. Saving validates the form, copies it into SelectedUur and
 * sends that entry to the presentation. After a successful save or a close, the screen closes and
 * the optional parameter callback gets the saved entry, or null on close.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Forms.Uren;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Presentation.Interfaces;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;
using SOLTALIX.App.Core.ViewModels.UrenConfiguratie;
using SOLTALIX.App.Dto;
using MvvmCross.Localization;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using IPickerItem = SOLTALIX.App.Core.Models.View.IPickerItem;

namespace SOLTALIX.App.Core.ViewModels.Uren
{
    [PermissionRequired(PermissionKey.EigenUren, PermissionType.Create, PermissionType.Update)]
    [TextResource]
    public class UrenFormViewModel : BaseFormViewModel<Uur>,
        IMvxViewModel<UrenFormViewModel.Parameter, Uur>,
        IMvxViewModel<UrenFormViewModel.Parameter>
    {
        /// <summary>
        /// Stays null when the screen is opened without a parameter, so every read goes through the
        /// null-conditional operator.
        /// </summary>
        private Parameter _parameter;
        /// <summary>
        /// Starts as a new entry dated today, is replaced by the presentation's selected entry in
        /// edit mode, and receives the form values in PrepareSave before it is sent to CreateUur or
        /// UpdateUur.
        /// </summary>
        private Uur _selectedUur;
        /// <summary>
        /// Decides whether the project and activiteit pickers offer an add button, so it must be
        /// set before CreateUrenForm reads it.
        /// </summary>
        private bool _hasUrenConfigPermission;
        private readonly IUrenService _urenService;

        public IUrenPresentation Presentation { get; }
        protected IUserService UserService { get; }

        protected IPickerItemService PickerItemService { get; }

        /// <summary>
        /// Read once from the presentation; it decides whether Medewerker is validated and loaded
        /// and whether the chosen medewerker or the logged-in user scopes projects.
        /// </summary>
        public bool HasMultiUserPermission { get; set; }

        public UrenForm Form { get; protected set; }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public string Title => !IsInEditMode ? TextSource.GetText("Title") : TextSource.GetText("EditTitle");

        public Uur SelectedUur
        {
            get => _selectedUur;
            set => SetProperty(ref _selectedUur, value);
        }
        
        protected override string AnalyticsEventForm => AnalyticsEvents.Uren.Form;
        protected override bool CanAskForUserFeedback => true;

        public UrenFormViewModel(IUrenPresentation presentation, IUserService userService, IUrenService urenService,
            IPickerItemService pickerItemService)
        {
            Presentation = presentation;
            UserService = userService;
            _urenService = urenService;
            PickerItemService = pickerItemService;

            HasMultiUserPermission = Presentation.HasMultiUserPermission;
            // DateTimeOffset.Now.Date gives the local date at midnight as a DateTime, without a
            // time part.
            SelectedUur = new Uur { Datum = DateTimeOffset.Now.Date };
        }

        public override void Prepare()
        {
            base.Prepare();

            // Runs before CreateUrenForm, which copies this flag into the pickers' AddItemAllowed.
            _hasUrenConfigPermission = PermissionChecker.HasPermission(PermissionKey.UrenConfiguratie, PermissionType.View);

            CreateUrenForm();

            // A non-null selected entry on the presentation is what puts the screen into edit
            // mode; otherwise it stays in add mode.
            if (Presentation.SelectedObservable != null)
            {
                SelectedUur = Presentation.SelectedObservable;
                FormMode = FormMode.Edit;
            }
        }

        /// <summary>
        /// Uses Form, so it depends on Prepare() having created the form first.
        /// </summary>
        public void Prepare(Parameter parameter)
        {
            _parameter = parameter;
            
            // A preset hours value also stops SetNextAndDefaultData from overwriting the date with
            // the next-entry date.
            if(_parameter.AantalUren != null)
            {
                Form.AantalUren.FormValue = _parameter.AantalUren; 
            }
        }

        public override async Task Initialize()
        {
            // The Project picker's refresh function ignores this flag and reloads through
            // RefreshProjects without updating the field.
            await Form.Activiteit.RefreshPickerItems(false);
            await Form.Project.RefreshPickerItems(false);
            if (HasMultiUserPermission)
            {
                await Form.Medewerker.RefreshPickerItems(false);
            }

            // Runs after the lists are loaded so that SetSelectedById can find the default ids
            // among the picker items.
            await SetNextAndDefaultData();

            // In edit mode the stored entry is written into the form last, so its values win over
            // any loaded defaults.
            if (IsInEditMode)
            {
                Form.UpdateForm(SelectedUur);
            }
        }

        private async Task SetNextAndDefaultData()
        {
            // In edit mode nothing is changed here, so the stored entry's values stay as they are.
            if (!IsInEditMode)
            {
                // Check for next uur-data only if in add-mode
                if (HasMultiUserPermission && UserService.LoggedInUser.IsSuper)
                {
                    // Super user has changed the medewerker -> refresh projects
                    Form.Medewerker.OnValueChanged = null;
                    // The handler is detached first so that selecting the logged-in user here does
                    // not start a second, untracked project refresh. The refresh is awaited
                    // explicitly on the next line, and then the handler is attached again.
                    Form.Medewerker.SetSelectedById(UserService.LoggedInUser.Id.ToString());
                    await Form.Project.RefreshPickerItems();
                    Form.Medewerker.OnValueChanged = () => RefreshProjects(true)
                        .ConfigureAwait(false);
                }

                // Load and check the next uur data
                var nextUur = await _urenService.GetNextUurData();
                // If the call fails, no defaults are applied and no error is shown here.
                if (nextUur.Success)
                {
                    if (nextUur.Result.ProjectId.HasValue)
                    {
                        Form.Project.SetSelectedById(nextUur.Result.ProjectId.ToString());
                    }

                    if (nextUur.Result.ActiviteitId.HasValue)
                    {
                        Form.Activiteit.SetSelectedById(nextUur.Result.ActiviteitId.ToString());
                    }

                    // Example: a parameter with AantalUren 8 keeps the form's own date, while a
                    // parameter without hours, or no parameter at all, takes the next-entry date.
                    if (nextUur.Result.Datum != null && _parameter?.AantalUren == null)
                    {
                        Form.Datum.FormValue = nextUur.Result.Datum.Value;
                    }
                }
            }
        }

        protected async Task<IEnumerable<IPickerItem>> RefreshProjects(bool autoUpdatePickerField = true)
        {
            if (Form.Project.FormValue != null)
            {
                // The current project is copied into SelectedUur before the list is reloaded. The
                // SetSelectedById call below can then reselect it by id if it is still in the new
                // list for the chosen medewerker.
                SelectedUur.ProjectId = int.Parse(Form.Project.FormValue.Id);
            }

            // A null medewerker gives a null id. int.Parse throws if the picker id is not numeric.
            int? selectedMedewerkerId = Form.Medewerker.FormValue == null ? (int?)null : int.Parse(Form.Medewerker.FormValue.Id);
            var items = await UrenFormHelper.RefreshProjects
                (PickerItemService, HasMultiUserPermission, UserService.LoggedInUser.Id, selectedMedewerkerId, ShowErrorResultIfUnsuccessful);

            // With false the items are only returned and the field is left unchanged, which is how
            // the Project picker's refresh function calls this method.
            if (autoUpdatePickerField)
            {
                Form.Project.PickerItems = items;
                Form.Project.SetSelectedById(SelectedUur.ProjectId.ToString());
            }

            return items;
        }

        /// <summary>
        /// A thin wrapper that passes this view model's services and error handler to the shared
        /// helper, and the same holds for the activiteit wrapper below.
        /// </summary>
        private Task<IEnumerable<IPickerItem>> RefreshMedewerkers(bool forceRefresh)
        {
            return UrenFormHelper.RefreshMedewerkers
                (PickerItemService, HasMultiUserPermission, ShowErrorResultIfUnsuccessful, forceRefresh);
        }

        private Task<IEnumerable<IPickerItem>> RefreshActiviteitPickerItems(bool forceRefresh)
        {
            return UrenFormHelper.RefreshActiviteitPickerItems
                (PickerItemService, ShowErrorResultIfUnsuccessful, forceRefresh);
        }

        protected override async Task<bool> PrepareSave()
        {
            // On failure, live validation is switched on so errors update while the user edits,
            // the view scrolls to the first error, and false stops the save.
            if (!await Form.Validate())
            {
                Form.SetLiveValidation(true);
                ScrollToFirstError();
                return false;
            }

            // Copies the validated form values into SelectedUur, which the SaveCreate or SaveEdit
            // step then sends.
            Form.UpdateModel(SelectedUur);

            return true;
        }

        protected override async Task<(bool success, Uur result)> SaveCreate()
        {
            // On success it returns the entry given back by the create call rather than
            // SelectedUur. On failure it shows the error and returns a null result.
            var createUurResult = await Presentation.CreateUur(SelectedUur);
            if (createUurResult.Success)
            {
                return (true, createUurResult.Result);
            }

            ShowErrorResultIfUnsuccessful(createUurResult);
            return (false, null);
        }

        protected override async Task<(bool success, Uur result)> SaveEdit()
        {
            // The update result carries no entry that is used, so on success the locally updated
            // SelectedUur is returned.
            var updateUurResult = await Presentation.UpdateUur(SelectedUur);
            if (updateUurResult.Success)
            {
                return (true, SelectedUur);
            }

            ShowErrorResultIfUnsuccessful(updateUurResult);
            return (false, null);
        }

        protected override async Task OnSaveCompleted(Uur result)
        {
            // The screen is closed before the callback runs, so the caller receives the saved
            // entry after this view is gone.
            await NavigationService.Close(this, result);

            _parameter?.OnCompletionAction?.Invoke(result);
        }

        private async Task OpenAddProjectViewModel()
        {
            // SelectedUserId is the chosen medewerker's id for multi-user permission, falling back
            // to -1 when no id can be read from the picker. Otherwise it is the logged-in user's
            // id.
            await NavigationService.Navigate<ProjectFormViewModel, ProjectFormViewModel.Parameter>(new ProjectFormViewModel.Parameter()
            {
                OnCompletionAction = async (project) =>
                {
                    if (project != null)
                    {
                        // Pop Add Project view
                        await NavigationService.ChangePresentation(new MvxPopPresentationHint(typeof(UrenFormViewModel)));

                        // This is a forced refresh, so the newly created project appears in the
                        // list before the SetSelectedById call below selects it by id.
                        await Form.Project.RefreshPickerItems(true);
                        Form.Project.SetSelectedById(project.Id.ToString());
                    }
                },
                SelectedUserId = HasMultiUserPermission ? Form.Medewerker.FormValue?.Id.ToNullableInt() ?? -1 : UserService.LoggedInUser.Id
            });
        }

        private async Task OpenAddActiviteitViewModel()
        {
            // Works like the project flow: after a new activiteit is created, the view returns
            // here, reloads the list with a forced refresh and selects the new item by id.
            await NavigationService.Navigate<ActiviteitFormViewModel, ActiviteitFormViewModel.Parameter>(new ActiviteitFormViewModel.Parameter()
            {
                OnCompletionAction = async (activiteit) =>
                {
                    if (activiteit != null)
                    {
                        // Pop Add Activiteit view
                        await NavigationService.ChangePresentation(new MvxPopPresentationHint(typeof(UrenFormViewModel)));

                        await Form.Activiteit.RefreshPickerItems(true);
                        Form.Activiteit.SetSelectedById(activiteit.Id.ToString());
                    }
                }
            });
        }

        private void CreateUrenForm()
        {
            // Wires the picker behaviour after construction. Prepare must already have set
            // _hasUrenConfigPermission, which the add buttons use.
            Form = new UrenForm(TextSource);

            Form.Medewerker.ShouldValidate = HasMultiUserPermission;
            // A medewerker change starts a project reload without awaiting it, and the discard
            // keeps the returned task unobserved.
            Form.Medewerker.OnValueChanged = () => _ = RefreshProjects(autoUpdatePickerField: true)
                .ConfigureAwait(continueOnCapturedContext: false);

            Form.Medewerker.RefreshPickerItemsFunc = async (forceRefresh) => await RefreshMedewerkers(forceRefresh);

            Form.Project.AddItemAllowed = _hasUrenConfigPermission;
            Form.Project.AddItemAction = OpenAddProjectViewModel;
            // The forceRefresh argument is ignored; projects always reload for the current
            // medewerker and only the item list is returned.
            Form.Project.RefreshPickerItemsFunc = async forceRefresh => await RefreshProjects(autoUpdatePickerField: false);

            Form.Activiteit.AddItemAllowed = _hasUrenConfigPermission;
            Form.Activiteit.AddItemAction = OpenAddActiviteitViewModel;
            Form.Activiteit.RefreshPickerItemsFunc = async forceRefresh => await RefreshActiviteitPickerItems(forceRefresh);
        }


        public override async Task Close()
        {
            await NavigationService.Close(this);
            // Passing null tells the caller that the screen closed without a save, unlike
            // OnSaveCompleted, which passes the entry.
            _parameter?.OnCompletionAction?.Invoke(null);
        }

        public override void ViewDisappeared()
        {
            LogService.Debug(this, nameof(ViewDisappeared), "ViewDisappeared");

            // Only in add mode is the shared selection cleared, so a later opening does not
            // wrongly start in edit mode.
            if (!IsInEditMode)
            {
                //Reset the observable for single use when we create a new Uur
                Presentation.SelectedObservable = null;
            }
            base.ViewDisappeared();
        }

        protected override Form GetForm()
        {
            // Gives the base class the form it validates and scrolls through.
            return Form;
        }

        /// <summary>
        /// Holds the optional settings a caller passes in: a callback that receives the saved
        /// entry, or null on close, and a preset hours value.
        /// </summary>
        public class Parameter
        {
            public Action<Uur> OnCompletionAction { get; set; }
            public double? AantalUren { get; set; }
        }

        public class UrenForm : Form<Uur>
        {
            /// <summary>
            /// The same bounds apply to hours and to kilometers, so each value must lie between
            /// -100000 and 100000.
            /// </summary>
            public const long MaximumUrenAndKilometers = 100000;
            public const long MinimumUrenAndKilometers = -100000;

            public const int OpmerkingenMaximumLength = 3000000;

            public UrenForm(IMvxLanguageBinder textSource) : base(textSource) { }

            protected override void InitializeForm(IMvxLanguageBinder textSource)
            {
                // This UTC default is only a starting value; the view model may replace it with
                // the next-entry date or the stored entry's date.
                Datum.FormValue = DateTime.UtcNow;
                Datum.Validators = new List<FormFieldValidator<DateTime?>>
                {
                    FormFieldValidator.NotNullValidator<DateTime?>(),
                    FormFieldValidator.MinimumDateValidator(ValidationConstants.MinimumDate),
                    FormFieldValidator.MaximumDateValidator(ValidationConstants.MaximumDate)
                };

                Medewerker.Validators = new List<FormFieldValidator<IPickerItem>>
                {
                    FormFieldValidator.NotNullValidator<IPickerItem>()
                };
                Medewerker.AddItemAllowed = false;
                Medewerker.PickerItemType = PickerItemType.Users;
                Medewerker.Refreshable = true;

                Project.Label = "Project";
                Project.Validators = new List<FormFieldValidator<IPickerItem>>
                {
                    FormFieldValidator.NotNullValidator<IPickerItem>()
                };
                Project.PickerItemType = PickerItemType.Projecten;
                Project.Refreshable = true;

                Activiteit.Label = "Activiteit";
                Activiteit.Validators = new List<FormFieldValidator<IPickerItem>>
                {
                    FormFieldValidator.NotNullValidator<IPickerItem>()
                };
                Activiteit.PickerItemType = PickerItemType.Activiteiten;
                Activiteit.Refreshable = true;

                // Uren & Aantal kilometers
                AantalUren.NumberOfDecimals = 2;
                AantalUren.ShowRequiredInHintLabel = false;
                AantalUren.Validators = new List<FormFieldValidator<double?>>
                {
                    FormFieldValidator.NotNullValidator<double?>(() => !AantalKilometers.HasValue, textSource.GetText("UrenOrKilometersRequired")),
                    FormFieldValidator.MaxDoubleValidator(MaximumUrenAndKilometers),
                    FormFieldValidator.MinDoubleValidator(MinimumUrenAndKilometers)
                };

                AantalKilometers.NumberOfDecimals = 2;
                AantalKilometers.ShowRequiredInHintLabel = false;
                AantalKilometers.Validators = new List<FormFieldValidator<double?>>
                {
                    FormFieldValidator.NotNullValidator<double?>(() => !AantalUren.HasValue, textSource.GetText("UrenOrKilometersRequired")),
                    FormFieldValidator.MaxDoubleValidator(MaximumUrenAndKilometers),
                    FormFieldValidator.MinDoubleValidator(MinimumUrenAndKilometers)
                };

                // The input limit and the validator use the same constant, so typed and validated
                // lengths agree.
                Opmerkingen.MaxLength = OpmerkingenMaximumLength;
                Opmerkingen.Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.MaxStringLengthValidator(OpmerkingenMaximumLength)
                };
            }

            /// <summary>
            /// Each field is looked up by name on every access. The picker keys are the model's id
            /// property names rather than the property names.
            /// </summary>
            public DateFormField Datum => GetDateFormField(nameof(Datum));
            public DoubleFormField AantalUren => GetTypedFormField<DoubleFormField>(nameof(AantalUren));
            public DoubleFormField AantalKilometers => GetTypedFormField<DoubleFormField>(nameof(AantalKilometers));
            public StringFormField Opmerkingen => GetTypedFormField<StringFormField>(nameof(Opmerkingen));
            public PickerFormField Project => GetPickerFormField("ProjectId");
            public PickerFormField Activiteit => GetPickerFormField("ActiviteitId");
            public PickerFormField Medewerker => GetPickerFormField("MedewerkerId");
        }
    }
}
