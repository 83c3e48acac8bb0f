/*
 * A Xamarin.Forms form control that shows a picker field and opens a searchable picker page
 * through the MvvmCross navigation service, passing along the bound field and a title built from
 * its label. A flag blocks a second open until the awaited navigation call returns, and the clear
 * command empties the field's value.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using SOLTALIX.App.Core.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Forms.Views;
using MvvmCross.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchablePickerFormField : ContentView, IFormControl
    {
        /// <summary>
        /// Two-way by default; FormField hands this same object to IFormControl callers.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(Forms.QueryablePickerFormField), typeof(SearchablePickerFormField), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// True while a picker navigation is being awaited, so repeated taps do not push extra
        /// pages.
        /// </summary>
        private bool _pickerOpened;

        public Forms.QueryablePickerFormField Value
        {
            get => (Forms.QueryablePickerFormField)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Forms.IFormField FormField => Value;
        public ICommand ClickCommand { get; }
        public ICommand ClearCommand { get; }

        public SearchablePickerFormField()
        {
            InitializeComponent();

            ClickCommand = new MvxAsyncCommand(OpenPicker);
            ClearCommand = new MvxCommand(ClearValue);

            // Only ContentStack binds to the control itself, giving its XAML access to the
            // commands and Value.
            ContentStack.BindingContext = this;
        }

        private async Task OpenPicker()
        {
            if (!_pickerOpened)
            {
                _pickerOpened = true;

                // For a label of "Land" the title becomes "Selecteer land"; Value and its Label
                // must be set here.
                var parameter = new SearchablePickerViewModel.ViewModelParameter
                {
                    PickerFormField = Value,
                    Title = $"Selecteer {Value.Label.ToLower()}"
                };

                await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                    .Navigate<SearchablePickerViewModel, SearchablePickerViewModel.ViewModelParameter>(parameter);

                _pickerOpened = false;
            }
        }

        private void ClearValue()
        {
            // Resets the field's stored value, keeping the Value field object in place.
            Value.FormValue = null;
        }
    }
}
