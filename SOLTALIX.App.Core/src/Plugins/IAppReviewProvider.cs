/*
 * Asks the platform to show an app review prompt.
 */
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Plugins
{
    public interface IAppReviewProvider
    {
        Task RequestReview();
    }
}
