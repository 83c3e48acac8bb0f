/*
 * Declares queries over Walkthrough lists and their availability, a new-user check, and a call
 * that records the lowest and highest shown versions as strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models.Walkthrough;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IWalkthroughService
    {
        Task<bool> NewAvailable();

        Task<bool> Available();

        Task<IList<Walkthrough>> GetNewWalkthroughs();

        bool IsNewUser();

        Task<IList<Walkthrough>> GetLatestWalkthroughs();

        void SetShownWalkthroughVersions(string lowestVersion, string highestVersion);
    }
}
