/*
 * A Xamarin.Forms form control that shows a picker field and opens a picker page through MvvmCross
 * navigation when it is clicked or its entry gains focus. Both paths go through OpenPicker, whose
 * flag stops a second page from opening while the first is still awaited. ClearCommand empties the
 * field's value in place.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPickerField : ContentView, IFormControl
    {
        /// <summary>
        /// Two-way, so a PickerFormField set from inside the control flows back to the bound
        /// source; the default is null.
        /// </summary>
        public static readonly BindableProperty ValueProperty = 
            BindableProperty.Create(nameof(Value), typeof(PickerFormField), typeof(FormPickerField), null, BindingMode.TwoWay);

        /// <summary>
        /// Stays true while navigation is awaited, so repeated taps or focus events are ignored.
        /// </summary>
        private bool _pickerOpened;

        public PickerFormField Value
        {
            get => (PickerFormField) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public IFormField FormField => Value;

        public ICommand ClickCommand { get; }

        public ICommand ClearCommand { get; }

        public FormPickerField()
        {
            InitializeComponent();

            ClickCommand = new MvxAsyncCommand(OpenPicker);
            ClearCommand = new MvxCommand(ClearValue);

            // Only the inner stack binds to the control itself, so its XAML can reach Value and
            // the commands.
            ContentStack.BindingContext = this;
        }

        private async Task OpenPicker()
        {
            if (!_pickerOpened)
            {
                _pickerOpened = true;
                // Value and its Label must be non-null here; a label "Plaats" gives the title
                // "Selecteer plaats".
                var parameter = new PickerViewModel.ViewModelParameter
                {
                    PickerFormField = Value,
                    Title = $"Selecteer {Value.Label.ToLower()}"
                };

                // The returned item is not used; the picker receives the field object itself.
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<PickerViewModel, PickerViewModel.ViewModelParameter, SOLTALIX.App.Core.Models.View.IPickerItem>(parameter);

                _pickerOpened = false;
            }
        }

        private void ClearValue()
        {
            // Clears the shared field object rather than replacing Value.
            Value.FormValue = null;
        }

        /// <summary>
        /// Unfocusing keeps the keyboard from showing, so the entry acts only as a trigger for the
        /// picker.
        /// </summary>
        private async void Entry_Focused(object sender, FocusEventArgs e)
        {
            (sender as Entry).Unfocus();
            await OpenPicker();
        }
    }
}
