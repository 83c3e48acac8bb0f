using System.ComponentModel;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLTALIX.App.Core.ViewModels.Uren;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using Syncfusion.DataSource;

namespace SOLTALIX.App.Core.Ui.Views.Uren
{
    [DesignTimeVisible(false)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    public partial class UrenPage : BaseTabPage<UrenViewModel>
    {
        /// <summary>
        /// Presentation and tab hosting come from the class attributes; the page is wrapped in a
        /// navigation page inside the MeerTabViewModel tab host.
        /// </summary>
        public UrenPage()
        {
            // Builds the XAML tree, including the list templates and bindings, so it must run
            // first in the constructor.
            InitializeComponent();
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // Rows are grouped as the presentation keys them (per day, and per employee or sort
            // field), read anew on each grouping so a changed filter takes effect.
            HoursListView.DataSource.GroupDescriptors.Add(new GroupDescriptor
            {
                PropertyName = nameof(Core.Models.Uur.Datum),
                KeySelector = uur => ViewModel.Presentation.GroupingFunc(uur)
            });
        }
    }
}
