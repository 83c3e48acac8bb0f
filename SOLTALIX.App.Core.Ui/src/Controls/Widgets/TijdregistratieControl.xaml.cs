/*
 * Code-behind for a Xamarin.Forms control that relays a button click to the start/stop timer
 * command of the widget bound as its context.
 */
using SOLTALIX.App.Core.Observables.Widgets;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls.Widgets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TijdregistratieControl
    {
        /// <summary>
        /// The cast throws if the binding context is some other type, and a null context makes the
        /// command call fail.
        /// </summary>
        TijdregistratieWidget Widget => (TijdregistratieWidget)BindingContext;

        public TijdregistratieControl()
        {
            InitializeComponent();
        }

        private void startStopClicked()
        {
            Widget.StartStopTimerCommand.Execute();
        }

        void DiscreteButton_Clicked(System.Object sender, System.EventArgs e)
        {
            startStopClicked();
        }
    }
}
