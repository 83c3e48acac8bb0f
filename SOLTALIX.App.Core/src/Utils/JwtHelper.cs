/*
 * Checks JWT strings with JwtSecurityTokenHandler: whether a string can be parsed as a token, and
 * whether its expiry falls within a given span from now. Neither method checks the signature.
 */
using System;
using System.IdentityModel.Tokens.Jwt;

namespace SOLTALIX.App.Core.Utils
{
    public static class JwtHelper
    {
        public static bool ValidateToken(string token)
        {
            return new JwtSecurityTokenHandler().CanReadToken(token);
        }

        public static bool WillExpireIn(string token, int minutes)
        {
            return WillExpireIn(token, new TimeSpan(0, minutes, 0));
        }

        public static bool WillExpireIn(string token, TimeSpan timeLimit)
        {
            var tokenHandler = new JwtSecurityTokenHandler();

            if (!tokenHandler.CanReadToken(token))
            {
                // An unreadable token returns false, the same answer as a token with enough time
                // left.
                return false;
            }

            var jwtToken = tokenHandler.ReadJwtToken(token);

            var timeLeft = jwtToken.ValidTo.Subtract(DateTime.UtcNow);

            // An expired token has negative time left and returns true. Example: 3 minutes left
            // against a 5-minute limit returns true.
            return timeLeft < timeLimit;
        }
    }
}
