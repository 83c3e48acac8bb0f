/*
 * Gives the editor web view its asset location and HTML: the base path points at the editor page
 * in the app's bundled assets, and the two HTML methods read the editor and preview pages from
 * those assets, through the current activity, into strings.
 */
using System.IO;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Plugin.CurrentActivity;

namespace SOLTALIX.App.Droid.Platform
{
    public class CKEditorResolver : ICKEditorResolver
    {
        public string GetBasePath()
        {
            return "file:///android_asset/wysiwyg/ckeditor.html";
        }

        public string GetCKEditorHtml()
        {
            var assets = CrossCurrentActivity.Current.Activity.Assets;
            var htmlText = string.Empty;
            // Reads the whole asset; Open throws if it is missing, and the reader is disposed
            // either way.
            using (var sr = new StreamReader(assets.Open("wysiwyg/ckeditor.html")))
            {
                htmlText = sr.ReadToEnd();
            }

            return htmlText;
        }

        public string GetCKEditorPath()
        {
            return GetBasePath();
        }

        public string GetPreviewHtml()
        {
            var assets = CrossCurrentActivity.Current.Activity.Assets;
            var htmlText = string.Empty;
            using (var sr = new StreamReader(assets.Open("wysiwyg/htmlpreview.html")))
            {
                htmlText = sr.ReadToEnd();
            }

            return htmlText;
        }
    }
}
