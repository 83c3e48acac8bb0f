/*
 * Holds one JWT-related int, RefreshLimit, set to 10, with no unit given by the code.
 */
namespace SOLTALIX.App.Core.Constants
{
    public static class Jwt
    {
        public const int RefreshLimit = 10;
    }
}
