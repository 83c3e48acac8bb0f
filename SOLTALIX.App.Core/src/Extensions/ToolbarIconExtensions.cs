/*
 * Keeps one filter entry in a toolbar item collection, building its icon and name from the current
 * filter through ToolbarConstants.
 */
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace SOLTALIX.App.Core.Extensions
{
    public static class ToolbarIconExtensions
    {
		public static MvxObservableCollection<ToolbarItemConfig> AddOrUpdateFilterToolbarItem(this MvxObservableCollection<ToolbarItemConfig> toolbarItems,
			IMvxCommand filterCommand, object currentFilter)
		{
			// Update filter icon if it is shown, otherwise add new filter icon
			var filterIcon = toolbarItems.FirstOrDefault(x => x.Identifier == ToolbarConstants.FilterName);
			// Lookup is by Identifier only, and only the first matching item is replaced.
			if (filterIcon == null)
			{
				toolbarItems.Add(new ToolbarItemConfig
				{
					Identifier = ToolbarConstants.FilterName,
					Command = filterCommand,
					Icon = ToolbarConstants.GetFilterIcon(currentFilter),
					Name = ToolbarConstants.GetFilterName(currentFilter)
				});
			}
			else
			{
				// The entry is replaced rather than changed, so the observable collection raises
				// notifications for the new icon and name. An existing filter item ends up at
				// index 0, while a new one is appended at the end.
				toolbarItems.Remove(filterIcon);
				toolbarItems.Insert(0, new ToolbarItemConfig
				{
					Identifier = ToolbarConstants.FilterName,
					Command = filterCommand,
					Icon = ToolbarConstants.GetFilterIcon(currentFilter),
					Name = ToolbarConstants.GetFilterName(currentFilter)
				});
			}

			return toolbarItems;
		}
	}
}
