/*
 * Holds a named group of menu items, each described by MeerMenuItem.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Core.Observables
{
    public class MeerMenuGroup
    {
        public string GroupName { get; set; }

        public List<MeerMenuItem> Items { get; set; }
    }
}
