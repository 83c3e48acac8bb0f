/*
 * A routing effect resolved through the id from EffectNames.Of. Its two attached properties hold
 * the command and parameter for a long press, and the static getters read them back from the view.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Effects
{
    /// <summary>
    /// Runs the attached Command, with the attached CommandParameter, when the view is long
    /// pressed.
    /// </summary>
    public class LongPressedEffect : RoutingEffect
    {
        /// <summary>
        /// Attached properties only store values on the view; the getters below read them for
        /// whoever handles the press.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(LongPressedEffect), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(LongPressedEffect), null);

        /// <summary>
        /// The id must match the one the platform effect is registered under, or no effect is
        /// attached.
        /// </summary>
        public LongPressedEffect() : base(EffectNames.Of(nameof(LongPressedEffect)))
        {
        }

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);

        public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);
    }
}
