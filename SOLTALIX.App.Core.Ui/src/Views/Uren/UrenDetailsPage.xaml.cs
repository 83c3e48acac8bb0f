/*
 * Code-behind for a XAML page typed to UrenDetailsViewModel through its base class, marked with
 * DetailPresentation and not shown at design time.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Uren;

namespace SOLTALIX.App.Core.Ui.Views.Uren
{
    [DesignTimeVisible(false)]
    [DetailPresentation]
    public partial class UrenDetailsPage : BaseContentPage<UrenDetailsViewModel>
    {
        public UrenDetailsPage()
        {
            // Builds the controls declared in the page's XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
