// Plain stand-in for OxyPlot.Wpf's PlotView (that package is not served here; OxyPlot.Core is): it holds
// the Model and draws only a thin border and the titles of the model's series, not the plot itself.
// The model's InvalidatePlot reaches it and redraws it; it has no tracker, zoom or controller.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace OxyPlot.Wpf
{
    public class PlotView : FrameworkElement, IPlotView
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnModelChanged));

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        PlotModel IPlotView.ActualModel => Model;

        Model IView.ActualModel => Model;

        IController IView.ActualController => null;

        OxyRect IView.ClientArea => new(0, 0, ActualWidth, ActualHeight);

        /// <summary>Called by the model, also from other threads: the redraw goes through the dispatcher.</summary>
        void IPlotView.InvalidatePlot(bool updateData) => Dispatcher.BeginInvoke(new Action(InvalidateVisual));

        void IPlotView.HideTracker() { }

        void IPlotView.ShowTracker(TrackerHitResult trackerHitResult) { }

        void IPlotView.SetClipboardText(string text) { }

        void IView.SetCursorType(CursorType cursorType) { }

        void IView.HideZoomRectangle() { }

        void IView.ShowZoomRectangle(OxyRect rectangle) { }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((IPlotModel)e.OldValue)?.AttachPlotView(null);
            ((IPlotModel)e.NewValue)?.AttachPlotView((PlotView)d);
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
