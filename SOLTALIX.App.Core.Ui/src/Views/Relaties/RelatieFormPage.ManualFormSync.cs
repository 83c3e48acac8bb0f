/*
 * Keeps the relation form's view model in step with its controls through event handlers wired by
 * hand in the constructor. Switches write the toggled value into an existing form field, and
 * pickers replace a field with the selected item. Text entries replace a field with a new
 * FormField built from the entry's title and text, but only when editing completes.
 * InitializeComponent has to run first because every handler is attached to a named control it
 * creates.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Relaties
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatieFormPage : BaseModalPage<RelatieFormViewModel>
    {
        #region Constructors

        public RelatieFormPage()
        {
            InitializeComponent();

            // Each handler reads ViewModel when its event fires, not when it is attached. This one
            // sets FormValue on the existing field, so the field object itself stays the same.
            VestigingsAdresIsPostAdresSwitch.Toggled += (o, s) => { ViewModel.Form.PostAdresIsVestigingsAdres.FormValue = s.Value; };
            // The selected item is cast, not converted. A null selection is stored as null, and an
            // item that is not a FormField<string> throws.
            PostAdresLandPicker.ItemSelected +=
                (o, s) => { ViewModel.Form.PostAdresLand = (FormField<string>) PostAdresLandPicker.SelectedItem; };
            PostAdresPlaatsPicker.ItemSelected +=
                (o, s) => { ViewModel.Form.PostAdresPlaats = (FormField<string>) PostAdresPlaatsPicker.SelectedItem; };
            PostAdresPostcodePicker.ItemSelected +=
                (o, s) =>
                {
                    ViewModel.Form.PostAdresPostcode = (FormField<string>) PostAdresPostcodePicker.SelectedItem;
                };
            PostAdresPostcodeCombobox.SelectionChanged += (sender, args) =>
            {
                // Every selection change flips the flag, whatever was selected, so two changes
                // leave it where it started.
                ViewModel.PostAdresPostcodeSearchEnabled = !ViewModel.PostAdresPostcodeSearchEnabled;
            };

            PostAdresIdentificerenButton.Clicked += (o, s) =>
            {
                // The null-conditional call does nothing when no command is set, and the view
                // model itself is passed as the parameter.
                ViewModel.PostAdresIdentificerenCommand?.Execute(ViewModel);
            };

            TelefoonnummerEntry.Completed +=
                (o, s) =>
                {
                    ViewModel.Form.Telefoonnummer = new FormField<string>(TelefoonnummerEntry.Title,
                        TelefoonnummerEntry.Text);
                }; // We don't want to force validation while editing (resets validation on each change otherwise)
            MobielNummerEntry.Completed +=
                (o, s) => { ViewModel.Form.MobielNummer = new FormField<string>(MobielNummerEntry.Title, MobielNummerEntry.Text); };
            FaxNummerEntry.Completed +=
                (o, s) => { ViewModel.Form.FaxNummer = new FormField<string>(FaxNummerEntry.Title, FaxNummerEntry.Text); };
            EmailEntry.Completed +=
                (o, s) => { ViewModel.Form.Email = new FormField<string>(EmailEntry.Title, EmailEntry.Text); };
            EmailFacturenEntry.Completed +=
                (o, s) => { ViewModel.Form.EmailFacturen = new FormField<string>(EmailFacturenEntry.Title, EmailFacturenEntry.Text); };
            EmailHerinneringenEntry.Completed +=
                (o, s) => { ViewModel.Form.EmailHerinneringen = new FormField<string>(EmailHerinneringenEntry.Title, EmailHerinneringenEntry.Text); };
            WebsiteEntry.Completed +=
                (o, s) => { ViewModel.Form.Website = new FormField<string>(WebsiteEntry.Title, WebsiteEntry.Text); };

            // The bank fields follow the same rule: nothing reaches the form until the entry's
            // Completed event fires.
            IbanEntry.Completed +=
                (o, s) => { ViewModel.Form.Iban = new FormField<string>(IbanEntry.Title, IbanEntry.Text); };
            BicEntry.Completed +=
                (o, s) => { ViewModel.Form.Bic = new FormField<string>(BicEntry.Title, BicEntry.Text); };

            // Like the address switch, this updates the existing field's FormValue instead of
            // replacing the field.
            HasSepaMachtigingSwitch.Toggled += (o, s) =>
            {
                ViewModel.Form.HasSepaMachtiging.FormValue = s.Value;
            };

            SepaMachtigingSoortPicker.ItemSelected +=
                (o, s) =>
                {
                    // This picker's items are cast to PickerFormField rather than
                    // FormField<string>.
                    ViewModel.Form.SepaMachtigingSoort = (PickerFormField) SepaMachtigingSoortPicker.SelectedItem;
                };

            SepaMachtigingIdEntry.Completed +=
                (o, s) =>
                {
                    // A new FormField replaces the previous one each time editing completes.
                    ViewModel.Form.SepaMachtigingId = new FormField<string>(SepaMachtigingIdEntry.Title, SepaMachtigingIdEntry.Text);
                };
        }

        #endregion
    }
}
