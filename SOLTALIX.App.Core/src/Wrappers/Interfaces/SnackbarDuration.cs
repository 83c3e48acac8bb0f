/*
 * Three snackbar display lengths; Short is the default value.
 */
namespace SOLTALIX.App.Core.Wrappers.Interfaces
{
    public enum SnackbarDuration
    {
        Short,
        Long,
        ExtraLong
    }
}
