/*
 * Walkthrough content for an app version: pages of text, each page with captioned images.
 */
using System;
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Models.Walkthrough
{
    public class Walkthrough
    {
        private Version _parsedVersion;

        /// <summary>
        /// Parsed on first read and cached. Changing AppVersion later does not update it, and a
        /// null or malformed string makes Version.Parse throw.
        /// </summary>
        public Version ParsedVersion => _parsedVersion ?? (_parsedVersion = Version.Parse(AppVersion));

        public string AppVersion { get; set; }
        public IList<WalkthroughPage> Pages { get; set; }
    }
    public class WalkthroughImage
    {
        public string Filename { get; set; }
        public string Caption { get; set; }
    }

    public class WalkthroughPage
    {
        public string Title { get; set; }
        public string Text { get; set; }

        public IList<WalkthroughImage> Images { get; set; }
    }
}
