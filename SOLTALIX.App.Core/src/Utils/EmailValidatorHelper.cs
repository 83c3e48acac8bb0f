/*
 * Checks that text looks like one e-mail address, or like a list of them separated by semicolons
 * or commas.
 */
using System.Text.RegularExpressions;
using System.Linq;

namespace SOLTALIX.App.Core.Utils
{
    public static class EmailValidatorHelper
    {
        public static bool IsEmailAddress(string textToValidate)
        {
            return new Regex(@"^\S*[^\s\.]\@\S+\.[^\s\.]+$").IsMatch(textToValidate);
        }

        public static bool IsValidEmailValue(string value, bool allowMultiple)
        {
            // Empty or blank input counts as valid.
            if (string.IsNullOrWhiteSpace(value))
            {
                return true;
            }

            var emails = value.Split(';', ',').Select(e => e.Trim()).ToList();

            if (allowMultiple)
            {
                return emails.All(e => !string.IsNullOrWhiteSpace(e) && IsEmailAddress(e));
            }

            if (emails.Count > 1)
            {
                return false;
            }

            return IsEmailAddress(value);
        }
    }
}
