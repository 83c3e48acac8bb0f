// Stands in for Android.Webkit.WebView: the page is parsed and its scripts run for real, by
// AngleSharp (DOM and CSS) and Jint (JavaScript, through AngleSharp.Js); nothing is drawn. The
// phone reads the page's text and types into its editable element.
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Android.Content;
using AngleSharp;
using AngleSharp.Css;
using AngleSharp.Dom;
using AngleSharp.Js;

namespace Android.Webkit
{
    public class WebView : Views.View
    {
        private IDocument _document;

        public WebView(Context context) : base(context)
        {
        }

        /// <summary>Whether the page has an element that takes typed text (contenteditable).</summary>
        public bool IsEditable => Editable != null;

        /// <summary>The text the page shows (its scripts left out).</summary>
        public string Text => Editable?.TextContent
            ?? string.Join(" ", _document?.Body?.Children.Where(c => c.LocalName != "script").Select(c => c.TextContent.Trim()) ?? Enumerable.Empty<string>()).Trim();

        private IElement Editable => _document?.QuerySelector("[contenteditable=true]");

        /// <summary>Typed text replaces the editable element's content.</summary>
        public void Type(string text) => Editable.TextContent = text;

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            var context = BrowsingContext.New(Configuration.Default.WithCss().WithJs());
            // Off the main loop: the page's loading must not wait for it.
            _document = Task.Run(() => context.OpenAsync(r => r.Content(data).Address(baseUrl ?? "about:blank"))).GetAwaiter().GetResult();
        }

        /// <summary>Runs script in the page; the result as JSON ("null" for none), as Android answers it.</summary>
        public string EvaluateJavascript(string script)
        {
            var result = _document?.ExecuteScript(script);
            return result is string || result is double || result is bool ? JsonSerializer.Serialize(result) : "null";
        }
    }
}
