// ReSharper disable once RedundantUsingDirective
using System.Collections.Generic;
using System.Windows.Input;
using SOLTALIX.App.Core.Models.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    /// <inheritdoc cref="Xamarin.Forms.ContentView" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverzichtenControl : ContentView
    {
        public static readonly BindableProperty HeadersProperty = BindableProperty.Create(
            nameof(Headers), typeof(IList<string>), typeof(OverzichtenControl));

        public static readonly BindableProperty OverviewProperty = BindableProperty.Create(
            nameof(Overview), typeof(IOverview), typeof(OverzichtenControl));

        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(
            nameof(ItemSelectedCommand), typeof(ICommand), typeof(OverzichtenControl));

        public OverzichtenControl()
        {
            // The group and row templates are built in code; the XAML and each group find them
            // under these keys, so they stand in Resources before the XAML is loaded.
            Resources = new ResourceDictionary
            {
                { "GroupTemplate", CreateGroupTemplate() },
                { "RowTemplate", CreateOverviewItemTemplate() }
            };
            InitializeComponent();
        }

        /// <summary>The captions of the four columns: code, description, left and right amount.</summary>
        public IList<string> Headers
        {
            get => (IList<string>)GetValue(HeadersProperty);
            set => SetValue(HeadersProperty, value);
        }

        public IOverview Overview
        {
            get => (IOverview)GetValue(OverviewProperty);
            set => SetValue(OverviewProperty, value);
        }

        /// <summary>Runs with the tapped IOverviewItem.</summary>
        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        /// <summary>The scroll view that holds the overview, for a ParallaxView to follow.</summary>
        public ScrollView ScrollView => ScrollViewControl;
    }
}
