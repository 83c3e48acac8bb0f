/*
 * Code-behind for a compiled XAML view that exposes a one-way bindable Selected flag and calls
 * Reset when its touch-up handler fires.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableContentView
    {
        /// <summary>
        /// Defaults to false; OneWay means setting Selected on the view does not push the value
        /// back to the binding source.
        /// </summary>
        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(
            nameof(Selected),
            typeof(bool),
            typeof(SelectableContentView),
            default(bool),
            BindingMode.OneWay);

        public bool Selected
        {
            get => (bool)GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);
        }

        public SelectableContentView()
        {
            InitializeComponent();
        }

        void SfEffectsView_TouchUp(object sender, EventArgs e)
        {
            Reset();
        }
    }
}
