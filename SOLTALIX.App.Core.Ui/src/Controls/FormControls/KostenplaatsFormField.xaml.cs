/*
 * A Xamarin.Forms form field that wraps a KostenplaatsPickerFormField, opens a picker screen
 * through MvvmCross navigation when clicked and clears the chosen value on request. The
 * _pickerOpened flag keeps a second picker from opening while one is still being awaited.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Core;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Ui.Controls;
using SOLTALIX.App.Core.ViewModels.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KostenplaatsFormField : ContentView, IFormControl
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(KostenplaatsPickerFormField), typeof(FormPickerField), defaultBindingMode: BindingMode.TwoWay);

        public KostenplaatsPickerFormField Value
        {
            get => (KostenplaatsPickerFormField) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public IFormField FormField => Value;
        
        public ICommand ClickCommand { get; }
        public ICommand ClearCommand { get; }

        /// <summary>
        /// Set before navigating and reset once the awaited navigation returns, so repeated taps in
        /// between are ignored.
        /// </summary>
        private bool _pickerOpened;

        public KostenplaatsFormField()
        {
            InitializeComponent();

            ClickCommand = new MvxAsyncCommand(OpenPicker);
            ClearCommand = new MvxCommand(ClearValue);
            // Bindings declared on ContentStack resolve against this control's members instead of
            // the inherited binding context.
            ContentStack.BindingContext = this;
        }

        private async Task OpenPicker()
        {
            if (!_pickerOpened)
            {
                _pickerOpened = true;

                // The title is built from the field label, for example a label "Afdeling" gives
                // "Selecteer afdeling".
                var vmParameter = new KostenplaatsPickerViewModel.ViewModelParameter
                {
                    KostenplaatsPickerFormField = Value,
                    Title = "Selecteer " + Value.Label.ToLower()
                };

                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<KostenplaatsPickerViewModel, KostenplaatsPickerViewModel.ViewModelParameter>(vmParameter);
                _pickerOpened = false;
            }
        }
       
        private void ClearValue()
        {
            // Deselect first, because once FormValue is set to null the old value object can no
            // longer be reached.
            Value.FormValue.IsSelected = false;
            Value.FormValue = null;
        }
    }
}
