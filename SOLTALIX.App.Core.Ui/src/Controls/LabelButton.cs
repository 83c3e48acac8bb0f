/*
 * A label that acts as a button: the constructor adds a tap gesture recognizer that calls
 * OnTapped, and OnTapped runs Command with CommandParameter.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// A label that runs Command, with CommandParameter, when tapped.
    /// </summary>
    public class LabelButton : Label
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(LabelButton));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(LabelButton));

        public LabelButton()
        {
            // The recognizer's own command never changes; Command can be swapped or bound later
            // because OnTapped reads it at tap time.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        private void OnTapped()
        {
            // A tap does nothing while the label is disabled, when there is no Command, or when
            // CanExecute returns false.
            if (IsEnabled && Command?.CanExecute(CommandParameter) == true)
                Command.Execute(CommandParameter);
        }
    }
}
