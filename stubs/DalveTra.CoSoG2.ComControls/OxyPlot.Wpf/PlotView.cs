// Plain stand-in for OxyPlot.Wpf's PlotView (that package is not served here; OxyPlot.Core is): it holds
// the Model and draws only a thin border and the titles of the model's series, not the plot itself.
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using OxyPlot;

namespace OxyPlot.Wpf
{
    public class PlotView : FrameworkElement
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(null, new Pen(Brushes.Gray, 1), new Rect(RenderSize));
            if (Model == null)
                return;
            var origin = new Point(6, 4);
            foreach (Series.Series series in Model.Series)
            {
                var text = new FormattedText(series.Title ?? "", CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                    new Typeface("Segoe UI"), 12, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                drawingContext.DrawText(text, origin);
                origin.Y += text.Height;
            }
        }
    }
}
