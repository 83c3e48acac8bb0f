// Stands in for the app's REST server: app version, login, two-factor, JWTs, administraties, user info.
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using SOLTALIX.App.Dto;

namespace SOLTALIX.Backend
{
    public static class Auth
    {
        private static readonly JwtSecurityTokenHandler Handler = new JwtSecurityTokenHandler { MapInboundClaims = false };

        public static string Issue(Store store, UserRow user, int administratieId)
        {
            var now = DateTime.UtcNow;
            var token = new JwtSecurityToken(
                claims: new[]
                {
                    new Claim("sub", user.Id.ToString()),
                    new Claim("unique_name", user.Username),
                    new Claim("adm", administratieId.ToString()),
                    new Claim("jti", Guid.NewGuid().ToString("N")),
                    new Claim("iat", new DateTimeOffset(now).ToUnixTimeSeconds().ToString(), ClaimValueTypes.Integer64)
                },
                notBefore: now,
                expires: now.AddMinutes(store.TokenMinutes),
                signingCredentials: new SigningCredentials(Key(store), SecurityAlgorithms.HmacSha256));
            user.LastAdministratieId = administratieId;
            return Handler.WriteToken(token);
        }

        /// <summary>Reads a token signed by this server; with checkLifetime false an expired one passes too.</summary>
        public static (UserRow user, int administratieId) Read(Store store, string token, bool checkLifetime)
        {
            try
            {
                var principal = Handler.ValidateToken(token, new TokenValidationParameters
                {
                    IssuerSigningKey = Key(store),
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    ValidateLifetime = checkLifetime,
                    ClockSkew = TimeSpan.Zero
                }, out _);
                var user = store.Users.FirstOrDefault(u => u.Id.ToString() == principal.FindFirst("sub")?.Value);
                if (user != null && !store.RevokedTokens.Contains(token) && int.TryParse(principal.FindFirst("adm")?.Value, out var adm))
                {
                    return (user, adm);
                }
            }
            catch (Exception e) when (e is SecurityTokenException || e is ArgumentException)
            {
            }

            throw ApiError.Unauthorized();
        }

        /// <summary>Takes "Bearer x" or a bare "x" from the Authorization header.</summary>
        public static void Authenticate(Call call)
        {
            var header = call.Http.Request.Headers.Authorization.ToString().Trim();
            var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : header;
            if (string.IsNullOrEmpty(token))
            {
                throw ApiError.Unauthorized();
            }

            var (user, administratieId) = Read(call.Store, token, true);
            call.User = user;
            call.Token = token;
            call.Adm = call.Store.Administraties.FirstOrDefault(a => a.Info.Id == administratieId && user.Administraties.Contains(a.Info.Id))
                ?? throw ApiError.Unauthorized();
        }

        private static SymmetricSecurityKey Key(Store store) => new SymmetricSecurityKey(SHA256.HashData(Encoding.UTF8.GetBytes(store.JwtKey ?? "backend")));

        public static AppVersionResponse ValidateVersion(Store store, AppVersionRequest request)
        {
            var supported = Version.TryParse(request.AppVersion, out var appVersion) && appVersion >= Version.Parse(store.MinimumVersion)
                && (request.ApiVersion == null || store.ApiVersions.Contains(request.ApiVersion));
            if (!supported)
            {
                throw ApiError.Bad("VersionNotSupportedError", null,
                    $"Versie {request.AppVersion} van de app wordt niet meer ondersteund; de minimale versie is {store.MinimumVersion}. Werk de app bij.");
            }

            return new AppVersionResponse { MinimumVersion = store.MinimumVersion, ApiVersions = store.ApiVersions };
        }

        /// <summary>Checks the password; a locked account answers AccountLockedOutError with the minutes left.</summary>
        public static UserRow CheckPassword(Store store, string username, string password)
        {
            var user = store.Users.FirstOrDefault(u => string.Equals(u.Username, username?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (user?.LockedUntil > DateTime.UtcNow)
            {
                throw Locked(user);
            }

            if (user == null || user.Password != password)
            {
                if (user != null && ++user.FailedLogins >= store.MaxLoginAttempts)
                {
                    user.FailedLogins = 0;
                    user.LockedUntil = DateTime.UtcNow.AddMinutes(store.LockoutMinutes);
                    throw Locked(user);
                }

                throw new ApiError(400, "InvalidCredentials", null, "De gebruikersnaam of het wachtwoord is onjuist.");
            }

            user.FailedLogins = 0;
            user.LockedUntil = null;
            return user;
        }

        private static ApiError Locked(UserRow user)
        {
            var minutes = (int)Math.Ceiling((user.LockedUntil.Value - DateTime.UtcNow).TotalMinutes);
            return new ApiError(400, "AccountLockedOutError", null, $"Je account is geblokkeerd; probeer het over {minutes} minuten opnieuw.", minutes);
        }

        public static int DefaultAdministratie(UserRow user) =>
            user.Administraties.Contains(user.LastAdministratieId) ? user.LastAdministratieId : user.Administraties.First();

        public static UserInfoDto UserInfo(Call c)
        {
            var info = Json.Copy<AdministratieInfoDto>(c.Adm.Info);
            info.MenHInboxId = c.Adm.Directories.FirstOrDefault(d => d.IsMailEnHerkenInbox)?.Id ?? 0;
            return new UserInfoDto
            {
                User = new UserDto { Id = c.User.Id, AbId = c.User.AbId, Name = c.User.Name, Username = c.User.Username, Email = c.User.Email, IsSuper = c.User.IsSuper },
                IsAccountant = c.User.IsAccountant,
                AccountantId = c.User.AccountantId,
                UserSettings = c.User.UserSettings ?? new UserSettingDto(),
                Permissies = c.User.Permissies,
                CurrentAdministratie = info
            };
        }
    }

    public static class AuthRoutes
    {
        public static void Map(Api api)
        {
            api.Post("appversion/validate", c => Auth.ValidateVersion(c.Store, c.Body<AppVersionRequest>()), anonymous: true);
            api.Get("appversion/availableversions", c => new AppVersionResponse { MinimumVersion = c.Store.MinimumVersion, ApiVersions = c.Store.ApiVersions }, anonymous: true);

            api.Post("v4/auth/login", c =>
            {
                var request = c.Body<LoginRequest>();
                var user = Auth.CheckPassword(c.Store, request.Username, request.Password);
                if (!user.TwoFactor)
                {
                    return new LoginResponse { LoginOk = true, Token = Auth.Issue(c.Store, user, Auth.DefaultAdministratie(user)) };
                }

                user.TwoFactorCode = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
                user.TwoFactorExpires = DateTime.UtcNow.AddMinutes(10);
                c.Store.SendMail(user.Email, "Je inlogcode", $"Twee-factor code voor {user.Username}: {user.TwoFactorCode}");
                return new LoginResponse { LoginOk = true, TwoFactorCodeRequired = true };
            }, anonymous: true);

            api.Post("v4/auth/logintwofactor", c =>
            {
                var request = c.Body<VerifyTwoFactorRequest>();
                var user = c.Store.Users.FirstOrDefault(u => string.Equals(u.Username, request.Username?.Trim(), StringComparison.OrdinalIgnoreCase));
                var verified = user?.TwoFactorCode != null && user.TwoFactorExpires > DateTime.UtcNow && user.TwoFactorCode == request.Code?.Trim();
                if (!verified)
                {
                    return new VerifyTwoFactorResponse { Verified = false };
                }

                user.TwoFactorCode = null;
                return new VerifyTwoFactorResponse { Verified = true, Token = Auth.Issue(c.Store, user, Auth.DefaultAdministratie(user)) };
            }, anonymous: true);

            api.Post("v4/auth/renew", c =>
            {
                var request = c.Body<RenewTokenRequest>();
                var (tokenUser, administratieId) = Auth.Read(c.Store, request.PreviousToken, false);
                var user = Auth.CheckPassword(c.Store, request.Username ?? tokenUser.Username, request.Password);
                if (user != tokenUser)
                {
                    throw ApiError.Unauthorized();
                }

                return new TokenResponse { Token = Auth.Issue(c.Store, user, administratieId) };
            }, anonymous: true);

            api.Post("v4/auth/switch/{id:int}", c =>
            {
                var id = c.Id();
                if (!c.User.Administraties.Contains(id) || c.Store.Administraties.All(a => a.Info.Id != id))
                {
                    throw new ApiError(403, "MissingPermission", null, "Je hebt geen toegang tot deze administratie.");
                }

                return new TokenResponse { Token = Auth.Issue(c.Store, c.User, id) };
            });

            api.Post("v4/auth/logout", c =>
            {
                c.Store.RevokedTokens.Add(c.Token);
                return true;
            });

            api.Get("v4/auth/userinfo", Auth.UserInfo);

            api.Get("v4/administraties", c => new AdministratiesResponse
            {
                Administraties = c.Store.Administraties.Where(a => c.User.Administraties.Contains(a.Info.Id))
                    .Select(a => new AdministratieDto { Id = a.Info.Id, Naam = a.Info.Naam, Bedrijf = a.Bedrijf, Plaats = a.Plaats }).ToList()
            });

            api.Get("v4/administraties/accountant", c => new AccountantAdministratiesResponse
            {
                Administraties = c.Store.Administraties.Where(a => c.User.Administraties.Contains(a.Info.Id))
                    .Select(a => new AccountantAdministratieDto
                    {
                        Id = a.Info.Id,
                        Naam = a.Info.Naam,
                        Bedrijf = a.Bedrijf,
                        Plaats = a.Plaats,
                        Datum = a.Mutaties.Select(m => m.Datum ?? DateTime.MinValue).DefaultIfEmpty(Dates.Today).Max(),
                        CntInbox = a.Files.Count(f => a.Directories.Any(d => d.IsMailEnHerkenInbox && d.Id == f.DirectoryId)),
                        Toegang = "Volledig"
                    }).ToList()
            });

            api.Get("v4/settings/administratie", c => new AdministratieSettingsDto { UseKostenplaatsen = c.Adm.UseKostenplaatsen });
        }
    }
}
