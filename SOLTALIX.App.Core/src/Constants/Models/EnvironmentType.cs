/*
 * Names five environment kinds; Production is first and so the default value.
 */
namespace SOLTALIX.App.Core.Constants.Models
{
    public enum EnvironmentType
    {
        Production,
        Acceptance,
        Test,
        Development,
        Local
    }
}
