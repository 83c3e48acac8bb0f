/*
 * Keeps the invoice list's vertical scroll position when the tab page disappears and reappears,
 * and forwards search text to the view model's search command. OnDisappearing saves the offset,
 * and OnAppearing passes it, with the presentation, to ScrollToObjectOrRestore.
 */
using System.ComponentModel;
using System.Threading;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.ViewModels.Facturen;
using Microsoft.AppCenter.Crashes;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLTALIX.App.Core.Ui.Controls;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Ui.Effects;
using SOLTALIX.App.Core.Utils;
using Syncfusion.ListView.XForms;
using Syncfusion.SfChart.XForms;

namespace SOLTALIX.App.Core.Ui.Views.Facturen;

[DesignTimeVisible(false)]
[InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
public partial class FacturenPage : BaseTabPage<FacturenViewModel>
{
    /// <summary>
    /// Stays zero until the page first disappears, so the first appearance restores with offset
    /// zero.
    /// </summary>
    private double _previousScrollOffsetY;
    /// <summary>
    /// Passed by ref, so OptimizedSearch may replace this source between keystrokes.
    /// </summary>
    private CancellationTokenSource _throttleCts = new();

    public FacturenPage()
    {
        InitializeComponent();
        _previousScrollOffsetY = 0;
    }

    protected override void OnAppearing()
    {
        ScrollToObjectOrRestore<Factuur>(ViewModel.Presentation, ListView, _previousScrollOffsetY);
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        // Read from the list's inner scroll view as the user left it, before base handling runs.
        _previousScrollOffsetY = ListView.ScrollView.ScrollY;
        base.OnDisappearing();
    }

    private void OnSearchTextChanged(object? sender, TextChangedEventArgs e)
    {
        // use throttle to prevent many requests at the same time
        TaskHelper.OptimizedSearch(() => ViewModel.SearchCommand?.Execute(e.NewTextValue), ref _throttleCts, 500);
    }
}
