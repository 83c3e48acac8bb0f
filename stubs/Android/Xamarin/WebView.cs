// Stands in for Xamarin.Forms.Platform.Android's WebViewRenderer: loads the element's source into
// the native WebView, tells the element it navigated, and runs its EvaluateJavaScriptAsync calls.
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(Xamarin.Forms.Platform.Android.WebViewRenderer))]

namespace Xamarin.Forms.Platform.Android
{
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>, IWebViewDelegate
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        public void LoadHtml(string html, string baseUrl)
        {
            Control.LoadDataWithBaseURL(baseUrl, html, "text/html", "UTF-8", null);
            ((IWebViewController)Element).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, Element.Source, baseUrl, WebNavigationResult.Success));
        }

        /// <summary>
        /// Unlike Xamarin.Forms, which loads the URL into the native WebView, this stub loads
        /// nothing and reports every URL navigation as failed.
        /// </summary>
        public void LoadUrl(string url)
        {
            ((IWebViewController)Element).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, Element.Source, url, WebNavigationResult.Failure));
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
            {
                ((IWebViewController)e.OldElement).EvaluateJavaScriptRequested -= Evaluate;
            }

            if (e.NewElement != null)
            {
                ((IWebViewController)e.NewElement).EvaluateJavaScriptRequested += Evaluate;
                e.NewElement.Source?.Load(this);
            }
        }

        /// <summary>
        /// Unlike Xamarin.Forms, this stub never calls the base handler.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
            {
                Element.Source?.Load(this);
            }
        }

        private Task<string> Evaluate(string script) => Task.FromResult(Control.EvaluateJavascript(script));
    }
}
