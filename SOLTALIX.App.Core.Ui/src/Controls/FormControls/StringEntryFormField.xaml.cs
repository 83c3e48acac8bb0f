/*
 * A Xamarin.Forms view that edits a FormField<string> through an Entry defined in its XAML. The
 * inner ContentStack binds to this control, so Value, ReturnType and ReturnCommand feed the Entry.
 * Focus is forwarded through EntryFocussed, and trailing-action taps run the field's action. On
 * unfocus the field validates itself if live validation is on, then runs its unfocus callback.
 */
using System;
using System.Windows.Input;
using SOLTALIX.App.Core.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StringEntryFormField : ContentView, IFormControl
    {
        public event EventHandler<FocusEventArgs> EntryFocussed;

        /// <summary>
        /// Binds two-way by default, so a binding declared without a mode both sets and receives
        /// the field.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(FormField<string>), typeof(StringEntryFormField), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ReturnTypeProperty =
            BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(StringEntryFormField), ReturnType.Done);

        public static readonly BindableProperty ReturnCommandProperty =
            BindableProperty.Create(nameof(ReturnCommand), typeof(ICommand), typeof(StringEntryFormField), defaultBindingMode: BindingMode.OneWay);

        public FormField<string> Value
        {
            get => (FormField<string>)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public IFormField FormField => Value;

        public StringEntryFormField()
        {
            InitializeComponent();
            // Only ContentStack takes this control as its context, so the view's own
            // BindingContext stays inherited and outer bindings such as Value still resolve
            // against the page.
            ContentStack.BindingContext = this;
        }

        public ReturnType ReturnType
        {
            get => (ReturnType)GetValue(ReturnTypeProperty);
            set => SetValue(ReturnTypeProperty, value);
        }

        public ICommand ReturnCommand
        {
            get => (ICommand)GetValue(ReturnCommandProperty);
            set => SetValue(ReturnCommandProperty, value);
        }

        protected virtual void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // Value is dereferenced without a null check, so it must be set before the Entry can
            // lose focus.
            if (Value.LiveValidation)
            {
                // Validation is started without being awaited, so OnFieldUnfocused can run before
                // it completes.
                Value.Validate(true).ConfigureAwait(false);
            }
            Value.OnFieldUnfocused?.Invoke();
        }

        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            EntryFocussed?.Invoke(sender, e);
        }

        private void TrailingAction_Tapped(object sender, EventArgs e)
        {
            // Nothing happens if either TrailingAction or its Action is null.
            Value.TrailingAction?.Action?.Invoke();
        }

        public void UnfocusEntry()
        {
            Entry.Unfocus();
        }

        public void FocusEntry()
        {
            Entry.Focus();
        }
    }
}
