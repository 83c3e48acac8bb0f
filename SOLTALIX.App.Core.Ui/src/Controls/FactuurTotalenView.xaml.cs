/*
 * A Xamarin.Forms view whose bindable FactuurTotals property carries a sequence of totals rows, so
 * a page can bind them in; its layout comes from the paired XAML.
 */
using SOLTALIX.App.Core.Models.View;
using System.Collections.Generic;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Controls
{
    public partial class FactuurTotalenView : ContentView
    {
        /// <summary>
        /// No default value is given, so FactuurTotals reads null until a binding or caller sets
        /// it.
        /// </summary>
        public static readonly BindableProperty FactuurTotalsProperty = BindableProperty.Create(nameof(FactuurTotals), typeof(IEnumerable<ITotalsRow>), typeof(FactuurTotalenView));

        public IEnumerable<ITotalsRow> FactuurTotals
        {
            get => (IEnumerable<ITotalsRow>)GetValue(FactuurTotalsProperty);
            set => SetValue(FactuurTotalsProperty, value);
        }

        public FactuurTotalenView()
        {
            InitializeComponent();
        }
    }
}
