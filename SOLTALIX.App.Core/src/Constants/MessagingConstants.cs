namespace SOLTALIX.App.Core.Constants
{
    /// <summary>
    /// Constants for all known MessagingCenter message identifiers in the application  
    /// </summary>
    public static class MessagingConstants
    {
        #region OrientationSensor
        /// <summary>
        /// The value of each key is its own member name, so renaming a member also changes the
        /// message identifier that senders and subscribers must agree on.
        /// </summary>
        public const string OrientationSensor = nameof(OrientationSensor);
        public const string OrientationPortrait = nameof(OrientationPortrait);
        #endregion
    }
}
