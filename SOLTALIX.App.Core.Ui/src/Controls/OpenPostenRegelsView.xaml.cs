/*
 * Code-behind for a XAML view, whose layout InitializeComponent builds and binds to the properties
 * declared here. OpenPosten supplies the rows, ShowOpenPosten shows or hides the rows and the
 * total, and TotalBedrag is the total shown. Two commands add and remove a row. Three text sources
 * give localised texts from the "OpenPosten", "Mutaties" and "Shared" text sets of "SOLTALIX.App",
 * and each read of one returns a new binder.
 */
using System.Collections;
using System.Windows.Input;
using MvvmCross.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// The open posten a factuurbetaling pays: one row per OpenPostWithBedrag with its amount
    /// field and a remove icon, a row to add one, and the total.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenPostenRegelsView : ContentView
    {
        /// <summary>
        /// Typed as IEnumerable, so any collection of rows can be bound.
        /// </summary>
        public static readonly BindableProperty OpenPostenProperty = BindableProperty.Create(
            nameof(OpenPosten), typeof(IEnumerable), typeof(OpenPostenRegelsView));

        /// <summary>
        /// Defaults to false, so the rows and the total stay hidden until it is set.
        /// </summary>
        public static readonly BindableProperty ShowOpenPostenProperty = BindableProperty.Create(
            nameof(ShowOpenPosten), typeof(bool), typeof(OpenPostenRegelsView), false);

        /// <summary>
        /// Nullable with a null default, so the total can be bound before any amount exists.
        /// </summary>
        public static readonly BindableProperty TotalBedragProperty = BindableProperty.Create(
            nameof(TotalBedrag), typeof(double?), typeof(OpenPostenRegelsView));

        /// <summary>
        /// Runs from the add row, which shows regardless of ShowOpenPosten.
        /// </summary>
        public static readonly BindableProperty AddOpenPostCommandProperty = BindableProperty.Create(
            nameof(AddOpenPostCommand), typeof(ICommand), typeof(OpenPostenRegelsView));

        public static readonly BindableProperty RemoveOpenPostCommandProperty = BindableProperty.Create(
            nameof(RemoveOpenPostCommand), typeof(ICommand), typeof(OpenPostenRegelsView));

        public OpenPostenRegelsView()
        {
            InitializeComponent();
        }

        public IEnumerable OpenPosten
        {
            get => (IEnumerable)GetValue(OpenPostenProperty);
            set => SetValue(OpenPostenProperty, value);
        }

        /// <summary>Shows the rows and the total; the add row always shows.</summary>
        public bool ShowOpenPosten
        {
            get => (bool)GetValue(ShowOpenPostenProperty);
            set => SetValue(ShowOpenPostenProperty, value);
        }

        public double? TotalBedrag
        {
            get => (double?)GetValue(TotalBedragProperty);
            set => SetValue(TotalBedragProperty, value);
        }

        public ICommand AddOpenPostCommand
        {
            get => (ICommand)GetValue(AddOpenPostCommandProperty);
            set => SetValue(AddOpenPostCommandProperty, value);
        }

        /// <summary>Runs with the row's OpenPostWithBedrag.</summary>
        public ICommand RemoveOpenPostCommand
        {
            get => (ICommand)GetValue(RemoveOpenPostCommandProperty);
            set => SetValue(RemoveOpenPostCommandProperty, value);
        }

        /// <summary>
        /// Texts of the open posten themselves.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder("SOLTALIX.App", "OpenPosten");

        /// <summary>
        /// Texts shared with the mutaties screens.
        /// </summary>
        public IMvxLanguageBinder MutatiesTextSource => new MvxLanguageBinder("SOLTALIX.App", "Mutaties");

        /// <summary>
        /// Texts common to the whole app, such as the total's caption in the XAML.
        /// </summary>
        public IMvxLanguageBinder SharedTextSource => new MvxLanguageBinder("SOLTALIX.App", "Shared");
    }
}
