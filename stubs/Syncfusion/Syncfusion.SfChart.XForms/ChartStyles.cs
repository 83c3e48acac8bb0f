// Stands in for the axis, legend, style and behavior types of Syncfusion.SfChart.XForms
// (Syncfusion, paid licence). They hold what the page sets; the stand-in chart draws no axes.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public enum DateTimeIntervalType
    {
        Auto,
        Days,
        Months,
        Years
    }

    public enum NumericalPadding
    {
        Auto,
        None,
        Round,
        Additional
    }

    public enum LegendPlacement
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public class ChartLineStyle
    {
        public Color StrokeColor { get; set; }
    }

    public class ChartAxisTickStyle : ChartLineStyle
    {
    }

    public class ChartAxisLabelStyle
    {
        public Color TextColor { get; set; }

        /// <summary>The .NET format string of the axis values, such as "MMM".</summary>
        public string LabelFormat { get; set; }
    }

    public class ChartLegendLabelStyle
    {
        public Color TextColor { get; set; }

        public string FontFamily { get; set; }

        public double FontSize { get; set; }

        public Thickness Margin { get; set; }
    }

    public class ChartLegend
    {
        public LegendPlacement DockPosition { get; set; }

        public Thickness ItemMargin { get; set; }

        public double IconWidth { get; set; }

        public double IconHeight { get; set; }

        public ChartLegendLabelStyle LabelStyle { get; set; }
    }

    public abstract class ChartBehavior
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
    }

    public class ChartTooltipBehavior : ChartBehavior
    {
        public Color BackgroundColor { get; set; }

        public Color BorderColor { get; set; }

        /// <summary>How long a tooltip stays, in seconds.</summary>
        public int Duration { get; set; }
    }

    public class ChartAxisLabelEventArgs : EventArgs
    {
        public ChartAxisLabelEventArgs(string labelContent)
        {
            LabelContent = labelContent;
        }

        /// <summary>The label text; a handler may replace it.</summary>
        public string LabelContent { get; set; }
    }

    public abstract class ChartAxis
    {
        public event EventHandler<ChartAxisLabelEventArgs> LabelCreated;

        public bool ShowMajorGridLines { get; set; } = true;

        public ChartLineStyle AxisLineStyle { get; set; }

        public ChartLineStyle MajorGridLineStyle { get; set; }

        public ChartAxisTickStyle MajorTickStyle { get; set; }

        public ChartAxisLabelStyle LabelStyle { get; set; }

        /// <summary>The label of a value: formatted with LabelStyle.LabelFormat, then passed to LabelCreated.</summary>
        internal string GetLabel(object value)
        {
            var format = LabelStyle?.LabelFormat;
            var text = value is IFormattable formattable && !string.IsNullOrEmpty(format)
                ? formattable.ToString(format, null)
                : value?.ToString();
            var args = new ChartAxisLabelEventArgs(text);
            LabelCreated?.Invoke(this, args);
            return args.LabelContent;
        }
    }

    public class DateTimeCategoryAxis : ChartAxis
    {
        public double Interval { get; set; }

        public DateTimeIntervalType IntervalType { get; set; }
    }

    public class NumericalAxis : ChartAxis
    {
        public NumericalPadding RangePadding { get; set; }
    }
}
