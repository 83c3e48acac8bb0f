/*
 * Login error that adds lockout minutes, typed as object, to the base error.
 */
namespace SOLTALIX.App.Dto
{
    public class LoginErrorJsonModel: EbErrorJsonModel
    {
        public object LockoutMinutes { get; set; }
    }
}
