using MvvmCross.Forms.Presenters.Attributes;

namespace SOLTALIX.App.Core.Ui.Presenters.Attributes
{
    /// <summary>
    /// A details page: EbFormsPagePresenter shows it as a modal when a modal is open, otherwise in
    /// the current tab.
    /// </summary>
    public class DetailPresentationAttribute : MvxPagePresentationAttribute
    {
    }
}
