using System;

namespace SOLTALIX.App.Core.Forms
{
    /// <summary>
    /// An icon shown at the end of a field that runs Action when tapped.
    /// </summary>
    public class FormFieldAction
    {
        public string Glyph { get; set; }
        public Action Action { get; set; }
    }
}
