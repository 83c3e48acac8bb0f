/*
 * Builds the validators that form fields run: each factory pairs a predicate, wrapped by
 * ValidationResult.FromBool, with an error message, and falls back to a localized text from the
 * "Validation" source when the caller passes null. The generic FormFieldValidator<T> holds either
 * a synchronous or an asynchronous check, and Validate returns a Task in both cases, so callers
 * await every validator the same way. ShouldValidate lets a caller-supplied condition switch a
 * validator off at run time. Most nullable min/max validators let null pass, leaving emptiness to
 * the required validators, which are the only ones created with isRequired set.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Localization;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Validation;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Utils;

namespace SOLTALIX.App.Core.Forms
{
    public static class FormFieldValidator
    {
        /// <summary>
        /// Expression-bodied, so every read creates a new binder; the two strings select the text
        /// set that the default messages come from.
        /// </summary>
        private static IMvxLanguageBinder _validationTextSource => new MvxLanguageBinder("SOLTALIX.App", "Validation");
        public static FormFieldValidator<string> MaxStringLengthValidator(int maxLength, string errorMessage = null, Func<bool> validate = null)
        {
            if(errorMessage == null)
                errorMessage = _validationTextSource.GetText("MaxStringLengthValidator", maxLength);
            // Null passes, and the length check is inclusive: with maxLength 5, "abcde" passes and
            // "abcdef" fails. The validate argument becomes the validator's ShouldValidate
            // condition, not its check.
            return new FormFieldValidator<string>(errorMessage, formValue => ValidationResult.FromBool(formValue == null || formValue?.Length <= maxLength), validate, false);
        }

        public static FormFieldValidator<long> GreaterThanZeroValidator(string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("GreaterThanZeroValidator");
            // Zero fails, since only strictly positive values pass.
            return new FormFieldValidator<long>(errorMessage, formValue => ValidationResult.FromBool(formValue > 0));
        }

        public static FormFieldValidator<double?> GreaterThanZeroDoubleValidator(string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("GreaterThanZeroValidator");
            // Unlike the min/max double validators, null fails here, because the lifted comparison
            // null > 0 evaluates to false.
            return new FormFieldValidator<double?>(errorMessage, formValue => ValidationResult.FromBool(formValue > 0));
        }

        public static FormFieldValidator<double?> MaxDoubleValidator(long maxValue, string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("MaxValueValidator", maxValue);
            // The long bound is compared against the double value, and equality passes: with
            // maxValue 10, 10.0 passes and 10.5 fails.
            return new FormFieldValidator<double?>(errorMessage, formValue => ValidationResult.FromBool(formValue == null || formValue <= maxValue));
        }

        public static FormFieldValidator<int?> MaxNullableIntValidator(int maxValue, string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("MaxValueValidator", maxValue);
            return new FormFieldValidator<int?>(errorMessage, formValue => ValidationResult.FromBool(formValue == null || formValue <= maxValue));
        }

        public static FormFieldValidator<int> MaxIntValidator(int maxValue, string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("MaxValueValidator", maxValue);
            // Non-nullable variant with no null case; equality passes.
            return new FormFieldValidator<int>(errorMessage, formValue => ValidationResult.FromBool(formValue <= maxValue));
        }

        public static FormFieldValidator<double?> MinDoubleValidator(long minValue, string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("MinValueValidator", minValue);
            // Null passes and equality passes: with minValue 3, 3.0 is valid and 2.9 is not.
            return new FormFieldValidator<double?>(errorMessage, formValue => ValidationResult.FromBool(formValue == null || formValue >= minValue));
        }

        public static FormFieldValidator<int?> MinNullableIntValidator(int minValue, string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("MinValueValidator", minValue);
            return new FormFieldValidator<int?>(errorMessage, formValue => ValidationResult.FromBool(formValue == null || formValue >= minValue));
        }

        public static FormFieldValidator<int> MinIntValidator(int minValue, string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("MinValueValidator", minValue);
            return new FormFieldValidator<int>(errorMessage, formValue => ValidationResult.FromBool(formValue >= minValue));
        }

        public static FormFieldValidator<DateTime?> MinimumDateValidator(DateTime? minimumDate, string errorMessage = null)
        {
            // Requires a non-null minimumDate, because .Value is read at construction. The message
            // is given the day before the minimum while the check stays inclusive: for a minimum
            // of day D, the text receives D-1 and D itself passes.
            DateTime dateToSubstract = minimumDate.Value.AddDays(-1);

            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("MinimumDateValidator", dateToSubstract.ToDefaultDateFormat());
            // Only the date parts are compared, so any time of day on the minimum date passes; a
            // null value passes.
            return new FormFieldValidator<DateTime?>(errorMessage, formValue => ValidationResult.FromBool(!formValue.HasValue || formValue.Value.Date >= minimumDate.Value.Date));
        }

        public static FormFieldValidator<DateTime?> MaximumDateValidator(DateTime? maximumDate, string errorMessage = null)
        {
            // Mirror of the minimum case: the message gets the day after the maximum, while the
            // maximum date itself still passes.
            DateTime dateToMax = maximumDate.Value.AddDays(1);

            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("MaximumDateValidator", dateToMax.ToDefaultDateFormat());
            return new FormFieldValidator<DateTime?>(errorMessage, formValue => ValidationResult.FromBool(!formValue.HasValue || formValue.Value.Date <= maximumDate.Value.Date));
        }

        public static FormFieldValidator<string> EmptyStringValidator(Func<bool> shouldValidate = null, string errorMessage = null)
        {
            if(errorMessage == null)
                errorMessage = _validationTextSource.GetText("RequiredValidator");
            // Whitespace-only input counts as empty and fails. isRequired is true, so the field is
            // flagged as required.
            return new FormFieldValidator<string>(errorMessage, formValue=> ValidationResult.FromBool(!string.IsNullOrWhiteSpace(formValue)), shouldValidate, true);
        }

        public static FormFieldValidator<T> NotNullValidator<T>(Func<bool> shouldValidate = null, string errorMessage = null)
        {
            if(errorMessage == null)
                errorMessage = _validationTextSource.GetText("RequiredValidator");
            // Sets isRequired like the string variant, but only rejects null, so an empty string
            // would pass here.
            return new FormFieldValidator<T>(errorMessage, formValue=> ValidationResult.FromBool(formValue != null), shouldValidate, true);
        }

        public static FormFieldValidator<string> EmailValidator(bool allowMultipleEmailAddresses = true, Func<bool> shouldValidate = null, string errorMessage = null)
        {
            if(errorMessage == null)
                errorMessage = allowMultipleEmailAddresses ? _validationTextSource.GetText("EmailValidatorMultiple") : _validationTextSource.GetText("EmailValidator");
            // The whole decision, including how null or empty input is treated, is left to
            // EmailValidatorHelper.
            return new FormFieldValidator<string>(errorMessage, formValue => ValidationResult.FromBool(EmailValidatorHelper.IsValidEmailValue(formValue, allowMultipleEmailAddresses)), shouldValidate);
        }

        public static FormFieldValidator<string> RemoteStringValidator(string endpoint, Func<bool> shouldValidate = null, string errorMessage = null)
        {
            if(errorMessage == null)
                errorMessage = _validationTextSource.GetText("InvalidValidator");
            // Builds an asynchronous validator. shouldValidate is checked again inside the
            // delegate, so a call to Validate made while the condition is off returns success
            // without contacting the service.
            return new FormFieldValidator<string>(errorMessage, 
                async (value, cancellationToken) =>
                {
                    if(shouldValidate == null || shouldValidate())
                    {
                        // The service is resolved from the IoC container on every call, and the
                        // cancellation token is forwarded so a superseded request can be dropped.
                        var validationResult = await Mvx.IoCProvider.Resolve<IValidationService>().Validate(value, endpoint, cancellationToken);
                        // If the service call itself is unsuccessful, the value is reported as
                        // invalid rather than passing silently.
                        return validationResult.Success ? validationResult.Result : ValidationResult.FromBool(false);
                    }
                    return ValidationResult.FromBool(true); //Not validating
                }, shouldValidate);
        }

        public static FormFieldValidator<string> RemoteStringValidator(
            Func<string, CancellationToken, Task<ValidationResult>> asyncValidationFunc,
            string errorMessage = null, Func<bool> shouldValidate = null)
        {
            if(errorMessage == null)
                errorMessage = _validationTextSource.GetText("InvalidValidator");
            // Wraps a caller-supplied async check unchanged; only the message default is added
            // here.
            return new FormFieldValidator<string>(errorMessage, asyncValidationFunc, shouldValidate);
        }

        public static FormFieldValidator<string> StringEndsWithNumber(string errorMessage = null)
        {
            if (errorMessage == null)
                errorMessage = _validationTextSource.GetText("StringEndsWithCijferValidator");
            // The regex is built once per validator and captured by the lambda. It matches one or
            // more digits at the end, so "abc12" passes and "12abc" fails.
            var regex = new Regex(@"(\d+)$");
            return new FormFieldValidator<string>(errorMessage, formValue => ValidationResult.FromBool(regex.Match(formValue).Success));
        }
    }

    /// <summary>
    /// One check on a field value with the message shown when it fails. A required validator
    /// marks the field as required in its hint label.
    /// </summary>
    public class FormFieldValidator<T>
    {
        /// <summary>
        /// Each constructor sets exactly one of these two delegates, and IsAsync tells which one
        /// Validate will call.
        /// </summary>
        private readonly Func<T, ValidationResult> _validate;
        private readonly Func<T, CancellationToken, Task<ValidationResult>> _validateAsync;
        private readonly Func<bool> _shouldValidate;

        /// <summary>
        /// This is the only constructor that can mark a validator as required; async validators are
        /// never required.
        /// </summary>
        public FormFieldValidator(string errorMessage, Func<T, ValidationResult> validate, Func<bool> shouldValidate = null, bool isRequired = false)
        {
            ErrorMessage = errorMessage;
            _validate = validate;
            _shouldValidate = shouldValidate;
            IsRequiredValidator = isRequired;
        }

        public FormFieldValidator(string errorMessage, Func<T, CancellationToken, Task<ValidationResult>> validateAsync, Func<bool> shouldValidate = null)
        {
            ErrorMessage = errorMessage;
            _validateAsync = validateAsync;
            _shouldValidate = shouldValidate;
        }

        public string ErrorMessage { get; }
        public bool IsRequiredValidator { get; }
        public bool IsAsync => _validateAsync != null;
        /// <summary>
        /// Evaluated on every read, so the condition can depend on other field values at the moment
        /// of validation.
        /// </summary>
        public bool ShouldValidate => _shouldValidate == null || _shouldValidate();

        public Task<ValidationResult> Validate(T value, CancellationToken cancellationToken = default)
        {
            // Validate does not consult ShouldValidate; callers check it first. A synchronous
            // check runs immediately, so any exception it throws surfaces from this call rather
            // than from the returned task.
            return IsAsync ? _validateAsync(value, cancellationToken) : Task.FromResult(_validate(value));
        }
    }
}
