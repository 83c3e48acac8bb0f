/*
 * Describes one toolbar button: its name, identifier, icon, command and command parameter. The
 * parameterized constructor also uses the name as the identifier, and CreateCloseButton builds the
 * standard close item flagged with IsCloseButton, which BaseViewModel detects by its "close_icon"
 * icon.
 */
using System.Windows.Input;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.BaseTypes
{
    public class ToolbarItemConfig
    {
        /// <summary>
        /// Static and mutable, so changing it affects every close item created afterwards in the
        /// app.
        /// </summary>
        public static string CloseItemName = "Sluiten";

        public string Identifier { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        /// <summary>
        /// Settable only inside this class, so only CreateCloseButton marks an item as a close
        /// button.
        /// </summary>
        public bool IsCloseButton { get; private set; } = false;

        public ToolbarItemConfig()
        {
        }

        public ToolbarItemConfig(string name, string icon, ICommand command, object commandParameter = null)
        {
            Identifier = name;
            Name = name;
            Icon = icon;
            Command = command;
            CommandParameter = commandParameter;
        }

        public static ToolbarItemConfig CreateCloseButton(ICommand command, object commandParameter = null)
        {
            return new ToolbarItemConfig(CloseItemName, "close_icon", command, commandParameter)
            {
                IsCloseButton = true
            };
        }
    }
}
