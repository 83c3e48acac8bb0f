/*
 * Describes one menu entry by page name, view model type, group and icon, with a position settable
 * only within its assembly.
 */
using System;

namespace SOLTALIX.App.Core.Observables
{
    public class MeerMenuItem
    {
        public string PageName { get; set; }

        public Type ViewModelType { get; set; }

        public string Group { get; set; }

        public int Position { get; internal set; }

        public string Icon { get; set; }
    }
}
