using SOLTALIX.App.Core.Ui.Behaviors;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.Ui.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.FormControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DecimalFormField : ContentView, IFormControl
    {
        #region Bindings
        /// <summary>
        /// Two-way by default, so a field set on the control flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(DoubleFormField), typeof(DecimalFormField), propertyChanged: ValueChanged, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true; changes are pushed to the input behaviour at once.
        /// </summary>
        public static readonly BindableProperty AllowNegativeInputProperty =
            BindableProperty.Create(nameof(AllowNegativeInput), typeof(bool), typeof(DecimalFormField), true, defaultBindingMode: BindingMode.OneWay, propertyChanged: AllowNegativeInputChanged);
        #endregion

        #region Events
        private static void ValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A null field is ignored and the existing behaviour keeps its last settings.
            if (newvalue != null)
            {
                ((DecimalFormField)bindable).SetBehavior();
            }
        }

        private static void AllowNegativeInputChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((DecimalFormField)bindable).SetAllowNegativeInput();
        }
        #endregion

        #region FormControl interface

        /// <summary>
        /// Gets the formfield
        /// </summary>
        public IFormField FormField
        {
            get
            {
                return Value;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the decimal field.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public DoubleFormField Value
        {
            get => (DoubleFormField)GetValue(ValueProperty);
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow negative input].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow negative input]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowNegativeInput
        {
            get => (bool)GetValue(AllowNegativeInputProperty);
            set => SetValue(AllowNegativeInputProperty, value);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalFormField"/> class.
        /// </summary>
        public DecimalFormField()
        {
            InitializeComponent();

            // Only the stack gets this control as its context, so the XAML bindings resolve
            // against Value while the view's own BindingContext stays free for the binding that
            // supplies Value.
            ContentStack.BindingContext = this;
        }

        /// <summary>
        /// Sets the behavior.
        /// </summary>
        private void SetBehavior()
        {
            // At most one DecimalInputBehavior is kept on the entry: it is created on first use
            // and updated in place afterwards, so both properties must be copied in each branch.
            var behavior = DecimalEntry.GetBehavior<DecimalInputBehavior>();

            if (behavior == null)
            {
                DecimalEntry.Behaviors.Add(new DecimalInputBehavior
                {
                    AllowNegativeInput = AllowNegativeInput,
                    NumberOfDecimals = GetNumberOfDecimals()
                });
            }
            else
            {
                behavior.AllowNegativeInput = AllowNegativeInput;
                behavior.NumberOfDecimals = GetNumberOfDecimals();
            }
        }

        /// <summary>
        /// Sets the allow negative input.
        /// </summary>
        private void SetAllowNegativeInput()
        {
            // This can run before Value is set (for a XAML attribute), so the behaviour may be
            // created here with the fallback decimal count.
            var behavior = DecimalEntry.GetBehavior<DecimalInputBehavior>();

            if (behavior == null)
            {
                DecimalEntry.Behaviors.Add(new DecimalInputBehavior
                {
                    AllowNegativeInput = AllowNegativeInput,
                    NumberOfDecimals = GetNumberOfDecimals()
                });
            }
            else
            {
                behavior.AllowNegativeInput = AllowNegativeInput;
                behavior.NumberOfDecimals = GetNumberOfDecimals();
            }
        }

        private int GetNumberOfDecimals()
        {
            // Falls back to 4 decimals while no field is bound, so the behaviour attached by
            // AllowNegativeInputChanged still has a limit; ValueChanged reapplies the field's own
            // count once a field arrives.
            return Value?.NumberOfDecimals ?? 4;
        }

        /// <summary>
        /// Event raised when the Entry looses focus - <see cref="OnEntryUnfocused"/> for details
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FocusEventArgs"/> instance containing the event data.</param>
        private void DecimalEntry_Unfocused(object sender, FocusEventArgs e)
        {
            OnEntryUnfocused();
        }

        /// <summary>
        /// Event raised when the Entry gets focus - <see cref="OnEntryFocused"/> for details
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FocusEventArgs"/> instance containing the event data.</param>
        private void DecimalEntry_Focused(object sender, FocusEventArgs e)
        {
            OnEntryFocused();
        }

        /// <summary>
        /// Called when [entry focused].
        /// </summary>
        protected virtual void OnEntryFocused()
        {
            Value.OnFieldFocused?.Invoke();
        }

        /// <summary>
        /// Called when [entry unfocused].
        /// </summary>
        protected virtual void OnEntryUnfocused()
        {
            // Value is dereferenced without a null check, so the entry must not gain or lose focus
            // before a field is bound.
            if (Value.LiveValidation)
            {
                // The returned task is not awaited, so OnFieldUnfocused below can run before
                // validation has finished.
                Value.Validate(true).ConfigureAwait(false);
            }

            Value.OnFieldUnfocused?.Invoke();
        }
        #endregion
    }
}
