namespace SOLTALIX.App.Core.Ui.Views.BaseTypes
{
    /// <summary>
    /// Marks an app page (a BaseContentPage of any view model type).
    /// </summary>
    public interface IBaseContentPage
    {
    }
}
