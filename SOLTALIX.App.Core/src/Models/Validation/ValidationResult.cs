/*
 * Validation outcomes: a valid flag with an optional message, plus a variant that also carries a
 * BIC for IBAN checks.
 */
namespace SOLTALIX.App.Core.Models.Validation
{
    public class IbanValidationResult : ValidationResult
    {
        public string Bic { get; set; }
    }

    public class ValidationResult
    {
        public bool IsValid { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// ErrorMessage is left null.
        /// </summary>
        public static ValidationResult FromBool(bool result) => new ValidationResult { IsValid = result };
    }
}
