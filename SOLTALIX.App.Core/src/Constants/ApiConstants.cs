/*
 * Holds the shared property name "Offset" so callers refer to one constant instead of repeating
 * the literal.
 */
namespace SOLTALIX.App.Core.Constants
{
    public static class ApiConstants
    {
        public const string PropertyNameOffset = "Offset";
    }
}
