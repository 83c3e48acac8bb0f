/*
 * Code-behind for a XAML view, whose layout InitializeComponent builds and binds to the bindable
 * properties declared here. Voortgang holds the entries, IsEditEnabled shows the add row, and the
 * two commands add an entry and act on a chosen one. Expanded is a plain property that raises
 * PropertyChanged itself so the XAML can bind to it. TextSource supplies localised texts from the
 * "Offertes" text set of "SOLTALIX.App".
 */
using System.Collections;
using System.Windows.Input;
using MvvmCross.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// The progress entries of an offerte: dates and kinds while collapsed, the full entries
    /// (a tap runs VoortgangSelectedCommand with the OfferteVoortgang) while expanded, and a row
    /// to add one while IsEditEnabled.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferteVoortgangView : ContentView
    {
        /// <summary>
        /// Typed as IEnumerable, so any collection can be bound.
        /// </summary>
        public static readonly BindableProperty VoortgangProperty = BindableProperty.Create(
            nameof(Voortgang), typeof(IEnumerable), typeof(OfferteVoortgangView));

        /// <summary>
        /// Defaults to false, so the add row stays hidden until editing is switched on.
        /// </summary>
        public static readonly BindableProperty IsEditEnabledProperty = BindableProperty.Create(
            nameof(IsEditEnabled), typeof(bool), typeof(OfferteVoortgangView), false);

        public static readonly BindableProperty AddVoortgangCommandProperty = BindableProperty.Create(
            nameof(AddVoortgangCommand), typeof(ICommand), typeof(OfferteVoortgangView));

        public static readonly BindableProperty VoortgangSelectedCommandProperty = BindableProperty.Create(
            nameof(VoortgangSelectedCommand), typeof(ICommand), typeof(OfferteVoortgangView));

        /// <summary>
        /// Backing field for Expanded; it starts false, so the view starts collapsed.
        /// </summary>
        private bool _expanded;

        public OfferteVoortgangView()
        {
            InitializeComponent();
        }

        public IEnumerable Voortgang
        {
            get => (IEnumerable)GetValue(VoortgangProperty);
            set => SetValue(VoortgangProperty, value);
        }

        public bool IsEditEnabled
        {
            get => (bool)GetValue(IsEditEnabledProperty);
            set => SetValue(IsEditEnabledProperty, value);
        }

        public ICommand AddVoortgangCommand
        {
            get => (ICommand)GetValue(AddVoortgangCommandProperty);
            set => SetValue(AddVoortgangCommandProperty, value);
        }

        public ICommand VoortgangSelectedCommand
        {
            get => (ICommand)GetValue(VoortgangSelectedCommandProperty);
            set => SetValue(VoortgangSelectedCommandProperty, value);
        }

        /// <summary>Bound by the accordion, with this view as its binding context.</summary>
        public bool Expanded
        {
            get => _expanded;
            set
            {
                _expanded = value;
                // Without this notification, a binding on Expanded would not see the new value;
                // the event is raised even when the value is unchanged.
                OnPropertyChanged(nameof(Expanded));
            }
        }

        /// <summary>
        /// Each read returns a new binder for the same text set.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "Offertes");
    }
}
