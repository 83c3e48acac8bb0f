/*
 * Builds and submits a form that creates a project with a name, a description, a relation, a
 * billable flag and a set of users. Prepare stores the completion callback and the preselected
 * user id, then builds the form fields. Initialize loads the user picker items and marks only that
 * preselected user. Save validates the form, builds a Project and a list of user ids, calls
 * CreateProject, closes the page and passes the created project to the callback. An
 * EbValidationException is attached to the matching field, or else shown in an alert.
 */
using System;

using System.Threading.Tasks;

using MvvmCross.Commands;

using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using System.Collections.Generic;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Models.Pickers;
using Acr.UserDialogs;
using System.Linq;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Exceptions;
using MvvmCross.Presenters.Hints;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Forms;

namespace SOLTALIX.App.Core.ViewModels.UrenConfiguratie
{
    [TextResource]
    [PermissionRequired(PermissionKey.UrenConfiguratie, PermissionType.View)]
    public class ProjectFormViewModel : BaseViewModel<ProjectFormViewModel.Parameter>
    {
        private readonly IUserService _userService;

        private Action<Project> _onCompletionAction;
        private int _selectedUserId;
        
        /// <summary>
        /// This is recomputed on every read from the logged-in user's current administration.
        /// </summary>
        private bool _verenigingOfStichting => _userService.LoggedInUser.CurrentAdministratie.Soort == AdministratieSoort.VerenigingOfStichting;

        public ProjectForm Form {get; private set;}

        private IList<PickerItem> _relaties;
        public IList<PickerItem> Relaties
        {
            get => _relaties;
            set => SetProperty(ref _relaties, value);
        }

        private IList<PickerItem> _users;
        public IList<PickerItem> Users
        {
            get => _users;
            set => SetProperty(ref _users, value);
        }


        public IMvxAsyncCommand SaveCommand { get; set; }
        public MvxCommand<PickerItem> UserTappedCommand { get; set; }
        /// <summary>
        /// Nothing here assigns this command. ScrollToFirstError invokes it with ?., so the call
        /// does nothing while it is null.
        /// </summary>
        public IMvxCommand<IFormField> ScrollToCommand {get; set;}
        public IMvxCommand ScrollToBottomCommand { get; set; }

        private readonly IProjectService _projectService;
        private readonly IPickerItemService _pickerItemService;

        /// <summary>
        /// SelectedUserId is the user who starts out selected and cannot be deselected by tapping.
        /// </summary>
        public class Parameter
        {
            public Action<Project> OnCompletionAction { get; set; }
            public int SelectedUserId { get; set; }
        }

        public ProjectFormViewModel(
            IProjectService projectService,
            IPickerItemService pickerItemService,
            IUserService userService)
        {
            _projectService = projectService;
            _pickerItemService = pickerItemService;
            _userService = userService;

            SaveCommand = new MvxAsyncCommand(SaveProject);

            UserTappedCommand = new MvxCommand<PickerItem>(UserTapped);
        }

        public override void Prepare(Parameter parameter)
        {
            _onCompletionAction = parameter.OnCompletionAction;
            _selectedUserId = parameter.SelectedUserId;

            CreateForm();
        }

        public override async Task Initialize()
        {
            // Users becomes an empty list if loading fails, because SaveProject and
            // OnAllUsersValueChanged both enumerate Users.
            await Task.WhenAll(
                GetUsers()
            );
        }

        /// <summary>
        /// On failure the error is shown and an empty list is returned, so the relation picker
        /// shows no results.
        /// </summary>
        private async Task<IEnumerable<IPickerItem>> SearchRelaties(string query)
        {
            var relatieResult = await _pickerItemService.SearchPickerItems(PickerItemType.Relaties, query);
            if (relatieResult.Success)
            {
                return relatieResult.Result;
            }

            ShowErrorResultIfUnsuccessful(relatieResult);

            return new List<IPickerItem>();
        }

        private async Task GetUsers()
        {
            var usersResult = await _pickerItemService.GetPickerItems(PickerItemType.Users);
            if (usersResult.Success)
            {
                foreach (var user in usersResult.Result)
                {
                    // Ids are strings, so the int is converted before comparing. For example, with
                    // _selectedUserId 12 only the item with Id "12" becomes selected.
                    user.IsSelected = user.Id == _selectedUserId.ToString();
                }
                Users = usersResult.Result;
            }
            else
            {
                Users = new List<PickerItem>();
                ShowErrorResultIfUnsuccessful(usersResult);
            }
        }

        private void UserTapped(PickerItem user)
        {
            // Tapping toggles any user except the preselected one. That user stays selected and an
            // alert is shown with their name.
            if (user.Id != _selectedUserId.ToString())
            {
                user.IsSelected = !user.IsSelected;
            }
            else
            {
                UserDialogs.Alert(TextSource.GetText("UserIsSelectedUser", user.DisplayName), TextSource.GetText("Title"));
            }
        }

        private async Task OpenAddRelatieViewModel()
        {
            await PickerItemConfig.OpenAddRelatieViewModel(
                async (relatie, isLid) =>
                {
                    if (relatie != null)
                    {
                        // This runs only when a relation was created. It pops back to this form,
                        // then fills the relation field with the new relation's Id and Bedrijf.
                        await NavigationService.ChangePresentation(new MvxPopPresentationHint(typeof(ProjectFormViewModel)));
                        Form.Relatie.FormValue = new PickerItem
                        {
                            Id = relatie.Id.ToString(),
                            DisplayName = relatie.Bedrijf
                        };
                    }
                });
        }

        private async Task SaveProject()
        {
            // Before the try block, an invalid form turns on live validation and scrolls to the
            // first invalid field without showing the loading indicator.
            if (!await Form.Validate())
            {
                Form.SetLiveValidation(true);
                ScrollToFirstError();
                return;
            }

            try
            {
                await UserDialogs.ShowDefaultLoading();

                // New projects are always marked active. The relation field's NotNull validator
                // has already passed, so Form.Relatie.FormValue is set when Id is parsed.
                var project = new Project
                {
                    Actief = true,
                    Facturabel = Form.Facturabel.FormValue,
                    Naam = Form.Naam.FormValue,
                    Omschrijving = Form.Omschrijving.FormValue,
                    RelatieId = Int32.Parse(Form.Relatie.FormValue.Id)
                };

                // For example, take Users with Ids "3", "7" and "12" where only "7" is selected.
                // With AllUsers on the result is [3, 7, 12], and with it off the result is [7].
                var selectedUserIds = Form.AllUsers.FormValue 
                    ? Users.Select(u => Int32.Parse(u.Id)).ToList() 
                    : Users.Where(u => u.IsSelected).Select(u => Int32.Parse(u.Id)).ToList();

                var result = await _projectService.CreateProject(project, selectedUserIds);

                if (result.Success)
                {
                    // The page is closed before the callback runs, so the callback receives the
                    // created project after this form is gone.
                    await Close();
                    _onCompletionAction.Invoke(result.Result);
                }
                else
                {
                    ShowErrorResultIfUnsuccessful(result);
                }
            }
            catch (EbValidationException e)
            {
                // If the exception's property name matches a form field, the message is shown on
                // that field. Otherwise it is shown as a plain alert.
                if (Form.AddFieldValidationError(e.PropertyName, e.Message))
                {
                    Form.SetLiveValidation(true);
                    ScrollToFirstError();
                }
                else
                {
                    UserDialogs.Alert(e.Message);
                }
            }
            finally
            {
                // The finally block hides the loading indicator after success, after a failed
                // result and after a validation exception.
                UserDialogs.HideLoading();
            }
        }

        private void ScrollToFirstError()
        {
            // The form enumerates as key/value pairs of fields. First throws if no field is
            // invalid, so this is called only after validation has failed or a field error has
            // been added.
            var firstInvalidField = Form.First(x => !x.Value.Valid).Value;
            ScrollToCommand?.Execute(firstInvalidField);
        }

        private void CreateForm()
        {
            Form = new ProjectForm();

            // NaamMaxLength, which is 50, sets both the input limit and the validator, so the two
            // stay in step.
            Form.Naam = new StringFormField
            {
                MaxLength = ProjectForm.NaamMaxLength,
                Label = "Naam",
                PropertyName = "Naam",
                Validators = new List<FormFieldValidator<string>>
                {
                    FormFieldValidator.EmptyStringValidator(),
                    FormFieldValidator.MaxStringLengthValidator(ProjectForm.NaamMaxLength)
                }
            };

            Form.Omschrijving = new StringFormField
            {
                PropertyName = "Omschrijving",
                Label = "Omschrijving"
            };

            // The field is stored under the key "Relatie", but its PropertyName and
            // ValidationPropertyName are "RelatieId", the name used on Project.
            Form.Relatie = new QueryablePickerFormField
            {
                PropertyName = "RelatieId",
                ValidationPropertyName = "RelatieId",
                Label = "Relatie",
                Validators = new List<FormFieldValidator<IPickerItem>>
                {
                    FormFieldValidator.NotNullValidator<IPickerItem>()
                },
                QueryPickerItemsFunc = SearchRelaties,
                AddItemAllowed = PermissionChecker.HasPermission(PermissionKey.Relaties, PermissionType.Create),
                AddItemAction = OpenAddRelatieViewModel,
                PickerItemType = PickerItemType.Relaties
            };

            Form.Facturabel = new FormField<bool>
            {
                PropertyName = "Facturabel",
                Label = TextSource.GetText("Facturabel"),
            };

            // AllUsers starts true, so by default SaveProject gives access to every loaded user.
            // Turning it off triggers OnAllUsersValueChanged.
            Form.AllUsers = new FormField<bool>
            {
                PropertyName = "AllUsers",
                Label = TextSource.GetText("AllUsers"),
                FormValue = true,
                OnValueChanged = OnAllUsersValueChanged
            };
        }

        /// <summary>
        /// Switching off resets the selection to the preselected user alone. Switching on leaves
        /// the selections as they are, because SaveProject ignores them in that case.
        /// </summary>
        private void OnAllUsersValueChanged()
        {
            if (!Form.AllUsers.FormValue)
            {
                foreach (var user in Users)
                {
                    user.IsSelected = user.Id == _selectedUserId.ToString();
                }
            }
        }

        /// <summary>
        /// Each property reads and writes its field through a string key in the base Form. The
        /// getter and setter of a property must use the same key, or reads return a different field
        /// than was stored.
        /// </summary>
        public class ProjectForm : Form
        {
            public const int NaamMaxLength = 50;

            public FormField<string> Naam { 
                get => GetFormField<string>("Naam");
                set => SetFormField(value, "Naam");
            }

            public FormField<string> Omschrijving { 
                get => GetFormField<string>("Omschrijving");
                set => SetFormField(value, "Omschrijving");
            }

            public QueryablePickerFormField Relatie { 
                get => GetQueryablePickerFormField("Relatie");
                set => SetFormField(value, "Relatie");
            }

            public FormField<bool> Facturabel { 
                get => GetFormField<bool>("Facturabel");
                set => SetFormField(value, "Facturabel");
            }

            public FormField<bool> AllUsers { 
                get => GetFormField<bool>("AllUsers");
                set => SetFormField(value, "AllUsers");
            }
        }
    }
}
