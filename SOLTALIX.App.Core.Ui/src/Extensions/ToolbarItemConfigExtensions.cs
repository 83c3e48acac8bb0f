using Acr.UserDialogs;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Extensions
{
    public static class ToolbarItemConfigExtensions
    {
        /// <summary>
        /// The page's toolbar item for the config: its name as text (pages find items by it), its
        /// icon, and its command. The item is built the same on every platform, so deviceInfo is
        /// not read.
        /// </summary>
        public static ToolbarItem CreateToolbarItem(this ToolbarItemConfig config, IDeviceInfo deviceInfo)
        {
            var toolbarItem = new ToolbarItem
            {
                Text = config.Name,
                Command = config.Command,
                CommandParameter = config.CommandParameter,
                AutomationId = $"Toolbar_{config.Identifier ?? config.Name}"
            };

            if (!string.IsNullOrEmpty(config.Icon))
                toolbarItem.IconImageSource = config.Icon;

            return toolbarItem;
        }

        /// <summary>
        /// The config as an option of the "more" action sheet, running its command when chosen.
        /// </summary>
        public static ActionSheetOption CreateActionSheetOption(this ToolbarItemConfig config)
        {
            return new ActionSheetOption(config.Name, () =>
            {
                if (config.Command?.CanExecute(config.CommandParameter) == true)
                    config.Command.Execute(config.CommandParameter);
            }, config.Icon);
        }
    }
}
