/*
 * Shows a picker field as a radio list: the bindable Value holds the field, and tapping an item
 * selects it by Id.
 */
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Models.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FormRadioField : IFormControl
	{
		public PickerFormField Value
		{
			get => (PickerFormField)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		public IFormField FormField => Value;

		public MvvmCross.Commands.IMvxCommand<IPickerItem> RadioItemTapped { get; }

		public FormRadioField()
		{
			InitializeComponent();
			// Points the stack's XAML bindings at this control so they can reach Value and
			// RadioItemTapped.
			ContentStack.BindingContext = this;
			RadioItemTapped = new MvvmCross.Commands.MvxCommand<IPickerItem>(
				pickerItem =>
				{
					// Value must already be set when an item is tapped; a null Value throws here.
					Value.SetSelectedById(pickerItem.Id, true);
				});
		}

		public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(RadioFormField), typeof(FormPickerField), defaultBindingMode: BindingMode.TwoWay);
	}
}
