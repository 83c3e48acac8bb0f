/*
 * An empty view model, marked with TextResource, that exists only for its view.
 */
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;

namespace SOLTALIX.App.Core.ViewModels.Utility
{
    [TextResource]
    public class ForbiddenViewModel : BaseViewModel
    {
    }
}
