namespace SOLTALIX.App.Core.Models.Enums
{
    /// <summary>
    /// Represents the current status of the file in the system
    /// </summary>
    public enum ScanStatus
    {
        /// <summary>
        /// The scan has completed successfully
        /// </summary>
        Herkend,
        /// <summary>
        /// The scan is in progress
        /// </summary>
        WordtHerkend,
        /// <summary>
        /// Not enough credits to perform file scan, the user should top-off his credits
        /// </summary>
        OnvoldoendeCredits,
        /// <summary>
        /// There is no status available (usually happens when it is not an image)
        /// </summary>
        GeenStatus,
    }
}
