/*
 * Wraps the framework search bar in a ContentView. Because this class shares its name, the inner
 * control is written with its full name. Hint and SearchTerm are bound into the inner bar with
 * this control as source. SearchTerm is two-way, so typing updates it and a bound value shows in
 * the field. The inner bar's events are forwarded: TextChanged is raised again with this control
 * as sender, and the search key runs SearchCommand.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <summary>
    /// A search field: SearchTerm is its text (two-way), Hint the placeholder. TextChanged is
    /// raised on every change; SearchCommand runs with the text when the search key is pressed.
    /// </summary>
    public class SearchBar : ContentView
    {
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SearchBar));

        public static readonly BindableProperty SearchTermProperty =
            BindableProperty.Create(nameof(SearchTerm), typeof(string), typeof(SearchBar), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty SearchCommandProperty =
            BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBar));

        /// <summary>
        /// The only child; Content is set to it in the constructor.
        /// </summary>
        private readonly Xamarin.Forms.SearchBar _searchBar;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public SearchBar()
        {
            _searchBar = new Xamarin.Forms.SearchBar();
            _searchBar.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, new Binding(nameof(Hint), source: this));
            _searchBar.SetBinding(Xamarin.Forms.SearchBar.TextProperty, new Binding(nameof(SearchTerm), BindingMode.TwoWay, source: this));
            // The sender becomes this control; the arguments pass through unchanged, carrying the
            // old and the new text.
            _searchBar.TextChanged += (sender, e) => TextChanged?.Invoke(this, e);
            _searchBar.SearchButtonPressed += OnSearchButtonPressed;
            Content = _searchBar;
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public string SearchTerm
        {
            get => (string)GetValue(SearchTermProperty);
            set => SetValue(SearchTermProperty, value);
        }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        /// <summary>
        /// Puts the cursor in the search field.
        /// </summary>
        public new bool Focus() => _searchBar.Focus();

        private void OnSearchButtonPressed(object sender, EventArgs e)
        {
            // Reads the inner bar's text directly; through the two-way binding it matches
            // SearchTerm.
            var text = _searchBar.Text;
            // Runs only when a command is set and CanExecute accepts the text.
            if (SearchCommand?.CanExecute(text) == true)
                SearchCommand.Execute(text);
        }
    }
}
