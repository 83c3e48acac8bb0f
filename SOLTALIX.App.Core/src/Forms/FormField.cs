/*
 * Holds one typed form input together with its label, validators and current error state, and
 * raises property-change notices for the bindings that display it. A new value enters through
 * FormValue, FormStringValue, DefaultValue or TrySetFormValue. Any actual change ends in
 * ValueChanged, which raises the derived properties, may run live validation and then calls
 * OnValueChanged. Validate runs the applicable validators one after another against a snapshot of
 * the value. Each run owns a cancellation source that the next run cancels, so only the newest run
 * writes Valid and ErrorText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Forms
{
    /// <summary>
    /// One typed form input: its value, label, validators and the error shown under it. Numeric
    /// fields keep their text in FormStringValue and derive FormValue from it.
    /// </summary>
    public class FormField<T> : MvxNotifyPropertyChanged, IFormField
    {
        private T _formValue;
        private T _defaultValue;
        private string _formStringValue;
        private string _label;
        private string _errorText;
        private bool _valid = true;
        private bool _showRequiredInHintLabel = true;
        private List<FormFieldValidator<T>> _validators = new List<FormFieldValidator<T>>();
        private FormFieldAction _trailingAction;
        /// <summary>
        /// Source belonging to the latest Validate run; every run replaces it and cancels the one
        /// it replaces.
        /// </summary>
        private CancellationTokenSource _validationCancellation;

        public virtual T FormValue
        {
            get => _formValue;
            set
            {
                // An unchanged value returns here, so no notices, live validation or
                // OnValueChanged fire for it.
                if (EqualityComparer<T>.Default.Equals(_formValue, value))
                    return;
                _formValue = value;
                ValueChanged();
            }
        }

        public string FormStringValue
        {
            get => _formStringValue;
            set
            {
                // Ordinal string comparison, so "1,5" and "1,50" count as different and both
                // trigger ValueChanged.
                if (_formStringValue == value)
                    return;
                _formStringValue = value;
                // This raises only FormStringValue; ValueChanged raises FormValue, HasValue and
                // DisplayName as well.
                RaisePropertyChanged(nameof(FormStringValue));
                ValueChanged();
            }
        }

        /// <summary>
        /// Setting the default also sets the value, so a new field starts at its default.
        /// </summary>
        public T DefaultValue
        {
            get => _defaultValue;
            set
            {
                // There is no equality check here, but the FormValue setter skips notices when the
                // default equals the current value.
                _defaultValue = value;
                FormValue = value;
            }
        }

        public virtual bool HasValue => FormValue != null;

        public string PropertyName { get; set; }
        public string ValidationPropertyName { get; set; }

        public string Label
        {
            get => _label;
            set
            {
                // SetProperty returns true only when the label actually changed, so HintLabel is
                // re-raised only then.
                if (SetProperty(ref _label, value))
                    RaisePropertyChanged(nameof(HintLabel));
            }
        }

        /// <summary>
        /// The label, marked with an asterisk when a required validator applies.
        /// </summary>
        public string HintLabel => ShowRequiredInHintLabel && Validators.Any(v => v.IsRequiredValidator)
            ? $"{Label} *"
            : Label;

        public bool ShowRequiredInHintLabel
        {
            get => _showRequiredInHintLabel;
            set
            {
                // This raises HintLabel on every set, even when the flag did not change.
                _showRequiredInHintLabel = value;
                RaisePropertyChanged(nameof(HintLabel));
            }
        }

        public Func<T, string> DisplayNameFunc { get; set; }
        public virtual string DefaultDisplayName => FormValue?.ToString();
        /// <summary>
        /// DisplayNameFunc is used only for a non-null value; a null value falls back to
        /// DefaultDisplayName, which then yields null.
        /// </summary>
        public string DisplayName => DisplayNameFunc != null && FormValue != null ? DisplayNameFunc(FormValue) : DefaultDisplayName;

        public List<FormFieldValidator<T>> Validators
        {
            get => _validators;
            set
            {
                // A null list is replaced by an empty one, so HintLabel and Validate never
                // enumerate null. Adding to the existing list raises nothing.
                _validators = value ?? new List<FormFieldValidator<T>>();
                RaisePropertyChanged(nameof(HintLabel));
            }
        }

        /// <summary>
        /// When true, every value change runs Validate(false), which checks the value while
        /// skipping asynchronous validators.
        /// </summary>
        public bool LiveValidation { get; set; }
        /// <summary>
        /// When false, Validate skips all validators, clears the error and returns true.
        /// </summary>
        public bool ShouldValidate { get; set; } = true;

        public bool Valid
        {
            get => _valid;
            private set => SetProperty(ref _valid, value);
        }

        public string ErrorText
        {
            get => _errorText;
            private set => SetProperty(ref _errorText, value);
        }

        public Action OnValueChanged { get; set; }
        public Action OnFieldFocused { get; set; }
        public Action OnFieldUnfocused { get; set; }

        public FormFieldAction TrailingAction
        {
            get => _trailingAction;
            set => SetProperty(ref _trailingAction, value);
        }

        /// <summary>
        /// Runs the validators in order and shows the first failing message. A newer run cancels
        /// the asynchronous checks of an older one.
        /// </summary>
        public async Task<bool> Validate(bool includeAsyncValidators = true)
        {
            // Cancels the asynchronous checks of any run still in flight before starting this one.
            _validationCancellation?.Cancel();
            // This run keeps its own reference, so it still checks its own token after a newer run
            // replaces the field.
            var cancellation = _validationCancellation = new CancellationTokenSource();

            if (ShouldValidate)
            {
                // The value is read once, so every validator in this run judges the same value
                // even if the user keeps typing.
                var value = FormValue;
                // Both filters are applied, and the list is copied, before the first await, so
                // later changes to Validators do not affect this run.
                foreach (var validator in Validators.Where(v => v.ShouldValidate && (includeAsyncValidators || !v.IsAsync)).ToList())
                {
                    var result = await validator.Validate(value, cancellation.Token);
                    // A newer run has started; this one returns the current Valid without touching
                    // Valid or ErrorText.
                    if (cancellation.IsCancellationRequested)
                        return Valid;
                    // A null result counts as passing; only an explicit IsValid of false stops the
                    // run.
                    if (result?.IsValid == false)
                    {
                        // The message carried by the result wins; an empty or null message falls
                        // back to the validator's own ErrorMessage.
                        SetError(string.IsNullOrEmpty(result.ErrorMessage) ? validator.ErrorMessage : result.ErrorMessage);
                        return false;
                    }
                }
            }

            // Reached when every validator passed or ShouldValidate is false, and clears any
            // earlier error, including one set by AddError.
            ErrorText = null;
            Valid = true;
            return true;
        }

        /// <summary>
        /// Marks the field invalid without running validators; the next Validate that passes clears
        /// it again.
        /// </summary>
        public void AddError(string errorMessage) => SetError(errorMessage);

        private void SetError(string errorMessage)
        {
            ErrorText = errorMessage;
            Valid = false;
        }

        /// <summary>
        /// No notices fire if the value already equals the default.
        /// </summary>
        public void SetToDefaultValue() => FormValue = DefaultValue;

        public bool TrySetFormValue(object value)
        {
            // A value of another type returns false and leaves the field unchanged. A null value
            // is accepted only when T allows null: a FormField<string> gets null, while a
            // FormField<int> returns false.
            if (value is T typedValue)
                FormValue = typedValue;
            else if (value == null && default(T) == null)
                FormValue = default;
            else
                return false;
            return true;
        }

        public object GetFormValue() => FormValue;

        /// <summary>
        /// Raises the value and everything derived from it, checks the value again under live
        /// validation (without the remote checks) and then calls OnValueChanged.
        /// </summary>
        protected virtual void ValueChanged()
        {
            // The property notices go out first, then validation starts, then the callback runs.
            // The validation task is not awaited, so OnValueChanged may run before validation
            // ends.
            RaisePropertyChanged(nameof(FormValue));
            RaisePropertyChanged(nameof(HasValue));
            RaisePropertyChanged(nameof(DisplayName));
            if (LiveValidation)
                _ = Validate(false);
            OnValueChanged?.Invoke();
        }
    }
}
