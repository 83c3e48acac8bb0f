/*
 * Dashboard tile contract: a title and a loading flag.
 */
namespace SOLTALIX.App.Core.Observables.Widgets
{
    public interface IWidget
    {
        bool Loading { get; set; }
        string Title { get; set; }
    }
}
