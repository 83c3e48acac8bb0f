using System.Globalization;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using MvvmCross;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// Shows the HTML in Content, read-only, in the preview page (wysiwyg/htmlpreview.html), and
    /// takes the height of the shown content.
    /// </summary>
    public class HtmlPreviewView : WebView
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(string), typeof(HtmlPreviewView),
                propertyChanged: async (bindable, oldValue, newValue) => await ((HtmlPreviewView)bindable).ShowContent());

        private bool _pageLoaded;

        public HtmlPreviewView()
        {
            var ckEditorResolver = Mvx.IoCProvider.Resolve<ICKEditorResolver>();
            Navigated += OnNavigated;
            Source = new HtmlWebViewSource
            {
                BaseUrl = ckEditorResolver.GetBasePath(),
                Html = ckEditorResolver.GetPreviewHtml()
            };
        }

        public string Content
        {
            get => (string)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        private async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            _pageLoaded = true;
            await ShowContent();
        }

        /// <summary>
        /// Passes Content to the page's setContent as a single-quoted script string, and sizes the
        /// view to the height it returns. Before the page has loaded this waits for OnNavigated.
        /// </summary>
        private async Task ShowContent()
        {
            if (!_pageLoaded)
                return;

            var html = Content?
                .Replace("\\", "\\\\")
                .Replace("'", "\\'")
                .Replace("\r", "\\r")
                .Replace("\n", "\\n") ?? string.Empty;
            var height = await EvaluateJavaScriptAsync($"setContent('{html}')");
            if (double.TryParse(height, NumberStyles.Float, CultureInfo.InvariantCulture, out var contentHeight) && contentHeight > 0)
                HeightRequest = contentHeight;
        }
    }
}
