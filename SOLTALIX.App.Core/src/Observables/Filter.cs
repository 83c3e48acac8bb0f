using SOLTALIX.App.Core.Forms;

namespace SOLTALIX.App.Core.Observables
{
    /// <summary>
    /// View-orientated object for filters
    /// </summary>
    public class Filter
    {
        /// <summary>
        /// Text shown for the filter.
        /// </summary>
        public string Title { get; set; }

        public Form Form { get; set; }
    }
}
