/*
 * Formats the chart's y-axis labels as whole euro amounts, and passes tooltip clicks that carry a
 * month result on to the bound widget's command.
 */
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;

using System;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Observables.Widgets;

namespace SOLTALIX.App.Core.Ui.Controls.Widgets {
    public partial class WinstVerliesControl : Frame
    {
        public Command<object> TooltipClickCommand { get; set; }
        WinstVerliesWidget Widget => (WinstVerliesWidget)BindingContext;

        public WinstVerliesControl()
        {
            TooltipClickCommand = new Command<object>(TooltipClicked);

            InitializeComponent();
        }

        void YAxisLabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            // With the n0 format, 12345.6 becomes "€ 12,346" under an English culture: the number
            // is rounded to no decimals and grouped per the current culture.
            e.LabelContent = string.Format("€ {0:n0}", Convert.ToDouble(e.LabelContent));
        }

        void TooltipClicked(object commandParam)
        {
            // Any parameter that is not a MaandResultaat is ignored.
            if (commandParam is MaandResultaat result){
                Widget.TooltipSelectedCommand?.Execute(result);
            }
        }
    }
}
