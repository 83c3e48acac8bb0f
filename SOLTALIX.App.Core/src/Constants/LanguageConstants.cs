namespace SOLTALIX.App.Core.Constants
{
    /// <summary>
    /// Text keys that XAML names through x:Static; each value is the key itself.
    /// </summary>
    public static class LanguageConstants
    {
        public const string EmailFactuurTitle = nameof(EmailFactuurTitle);
        public const string SendEmail = nameof(SendEmail);
    }
}
