/*
 * Hosts a rich-text editor in a web view: the constructor loads the editor HTML, each completed
 * navigation pushes the view model's HTML into the editor and resizes it, and the toolbar item
 * labelled "Gereed" reads the edited HTML back for the view model to save.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Utility;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FullScreen, SwipeToDismiss = false)]
    public partial class RichTextEditorPage : BaseModalPage<RichtTextEditorViewModel>
    {
        public RichTextEditorPage()
        {
            InitializeComponent();

            WebView.Navigated += WebView_Navigated;
            // The Navigated handler is attached before the source is set, so the first load also
            // triggers it.
            LoadCkEditor();
        }

        private async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
             await SetEditorContent();
            // Runs only after the content is set.
            await WebView.EvaluateJavaScriptAsync("updateSize()");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ToolbarItems.FirstOrDefault(i => i.Text == "Gereed").Clicked += SaveToolbar_Clicked;
        }

        private void LoadCkEditor()
        {
            var ckEditorResolver = Mvx.IoCProvider.Resolve<ICKEditorResolver>();

            var ckEditorHtml = ckEditorResolver.GetCKEditorHtml();

            // BaseUrl lets relative paths in the editor HTML resolve against the resolver's base
            // path.
            WebView.Source = new HtmlWebViewSource()
            {
                BaseUrl = ckEditorResolver.GetBasePath(),
                Html = ckEditorHtml
            };
        }

        private async void SaveToolbar_Clicked(object sender, EventArgs e)
        {
            var htmlResult = await WebView.EvaluateJavaScriptAsync("getEditorContent()");
            // Turns escape sequences in the script result, such as \n, back into characters.
            htmlResult = Regex.Unescape(htmlResult);
            ViewModel?.Save(htmlResult);
        }

        private async Task SetEditorContent()
        {
            // Backslashes are doubled first so later escapes aren't doubled again; it's becomes
            // it\'s, keeping the single-quoted literal intact. Null Html becomes empty.
            var editorContent = ViewModel.Html?
                .Replace("\\", "\\\\")
                .Replace("'", "\\'")
                .Replace("\r", "\\r")
                .Replace("\n", "\\n") ?? string.Empty;
            await WebView.EvaluateJavaScriptAsync($"setEditorContent('{editorContent}')");
        }
    }
}
