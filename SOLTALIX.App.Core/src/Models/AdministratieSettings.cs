/*
 * Carries one per-administration setting that turns cost-centre use on or off.
 */
namespace SOLTALIX.App.Core.Models
{
    public class AdministratieSettings
    {
        public bool UseKostenplaatsen { get; set; }
    }
}
