/*
 * Code-behind for a detail-presented page bound to a FileViewModel, whose only logic forwards
 * preview-image loading failures to that view model.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using FFImageLoading.Forms;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    [DesignTimeVisible(false)]
    [DetailPresentation]
    public partial class FilePage : BaseContentPage<FileViewModel>
    {
        public FilePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes only the exception from the cached image's error arguments on to the view model.
        /// </summary>
        private void PreviewImage_Error(object sender, FFImageLoading.Forms.CachedImageEvents.ErrorEventArgs e)
        {
            ViewModel.OnImageLoadingError(e.Exception);
        }
    }
}
