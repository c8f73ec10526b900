/*
 * Groups constant OxyPlot styling values by the plot element they configure: a time axis along the
 * bottom, a linear value axis on the right, and a legend. It also holds shared grid, title and
 * line settings.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;

namespace DalveTra.CoSoG2.TEC;

public static class GraphSettings
{
    public static class DateTimeAxisSettings
    {
        public const string Title = "Time [HH:mm:ss]";

        public const string StringFormat = "HH:mm:ss";

        public const AxisPosition Position = AxisPosition.Bottom;

        public const DateTimeIntervalType IntervalType = DateTimeIntervalType.Seconds;

        /// <summary>
        /// OxyPlot divides the axis's screen length by this to pick the tick count, so a
        /// 500-unit-wide axis gets about 10 major ticks.
        /// </summary>
        public const double IntervalLength = 50;

        public const bool IsPanEnabled = true;

        public const bool IsZoomEnabled = true;
    }

    public static class LinearAxisSettings
    {
        public const AxisPosition Position = AxisPosition.Right;
        
        public const double Padding = 1;
        
        public const double IntervalLength = 20;
    }
    
    public static class LegendSettings
    {
        public const LegendPlacement Placement = LegendPlacement.Outside;

        public const LegendPosition Position = LegendPosition.BottomLeft;

        public const LegendOrientation Orientation = LegendOrientation.Horizontal;
    }

    public const LineStyle MajorGridLineStyle = LineStyle.Dash;

    /// <summary>
    /// 700 is OxyPlot's bold weight.
    /// </summary>
    public const double TitleFontWeight = 700;

    public const double StrokeThickness = 3;
}
