/*
 * A Xamarin.Forms view with header text and two content slots, whose expanded flag flips each time
 * the XAML-wired touch-up handler runs. MainContent and CollapsedContent are plain properties that
 * forward to containers created by InitializeComponent.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Accordion : ContentView
	{
		/// <summary>
		/// TwoWay lets a toggle made by touch write back to the bound source.
		/// </summary>
		public static readonly BindableProperty ExpandedProperty =
            BindableProperty.Create(
                nameof(Expanded), 
                typeof(bool), 
                typeof(Accordion), 
                false, 
                BindingMode.TwoWay);

		public static readonly BindableProperty EvenProperty =
            BindableProperty.Create(
                nameof(Even), 
                typeof(bool), 
                typeof(Accordion), 
                false, 
                BindingMode.OneWay);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(Accordion),
                string.Empty,
                BindingMode.OneWay);

        public bool Expanded
		{
			get => (bool)GetValue(ExpandedProperty);
			set => SetValue(ExpandedProperty, value);
		}

		public bool Even
		{
			get => (bool)GetValue(EvenProperty);
			set => SetValue(EvenProperty, value);
		}

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Not bindable; reading or setting it goes straight to the XAML-declared container.
        /// </summary>
        public View MainContent 
		{ 
			get => MainContentContainer.Content;
			set => MainContentContainer.Content = value;
        }

        public View CollapsedContent
		{
			get => CollapsedContentContainer.Content;
			set => CollapsedContentContainer.Content = value;
		}

		public Accordion() => InitializeComponent();

		/// <summary>
		/// Each touch-up inverts the flag, so false becomes true and true becomes false, and the
		/// two-way binding pushes the new value out.
		/// </summary>
		private void SelectableContentView_TouchUp(object sender, EventArgs e) => Expanded = !Expanded;
	}
}
