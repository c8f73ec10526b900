using System;
using System.Linq;
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.CoSoG2.ComControls;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Plots the logged values of the last 10 minutes, one line per parameter.
    /// </summary>
    public partial class TecGraphWindow : WindowBase
    {
        private static readonly TimeSpan timeRange = TimeSpan.FromMinutes(10);

        public PlotModel PlotModel { get; } = new PlotModel();

        public TecGraphWindow()
        {
            PlotModel.Legends.Add(new Legend
            {
                LegendPlacement = GraphSettings.LegendSettings.Placement,
                LegendPosition = GraphSettings.LegendSettings.Position,
                LegendOrientation = GraphSettings.LegendSettings.Orientation
            });
            // UpdatePlot relies on this order: Axes[0] is the time axis.
            PlotModel.Axes.Add(new DateTimeAxis
            {
                Title = GraphSettings.DateTimeAxisSettings.Title,
                Position = GraphSettings.DateTimeAxisSettings.Position,
                StringFormat = GraphSettings.DateTimeAxisSettings.StringFormat,
                IntervalType = GraphSettings.DateTimeAxisSettings.IntervalType,
                IntervalLength = GraphSettings.DateTimeAxisSettings.IntervalLength,
                MajorGridlineStyle = GraphSettings.MajorGridLineStyle,
                TitleFontWeight = GraphSettings.TitleFontWeight,
                IsPanEnabled = GraphSettings.DateTimeAxisSettings.IsPanEnabled,
                IsZoomEnabled = GraphSettings.DateTimeAxisSettings.IsZoomEnabled
            });
            PlotModel.Axes.Add(new LinearAxis
            {
                Position = GraphSettings.LinearAxisSettings.Position,
                MinimumPadding = GraphSettings.LinearAxisSettings.Padding,
                MaximumPadding = GraphSettings.LinearAxisSettings.Padding,
                IntervalLength = GraphSettings.LinearAxisSettings.IntervalLength,
                MajorGridlineStyle = GraphSettings.MajorGridLineStyle,
                TitleFontWeight = GraphSettings.TitleFontWeight
            });

            // The binding reads PlotModel while the XAML loads.
            DataContext = this;
            InitializeComponent();
        }

        public void Initialize()
        {
            LogHandler.SampleAdded += LogHandler_SampleAdded;
            UpdatePlot();
        }

        private void LogHandler_SampleAdded(LogSample sample)
        {
            // The log samples on its own thread; the plot is changed on the UI thread.
            Dispatcher.BeginInvoke(new Action(UpdatePlot));
        }

        /// <summary>
        /// Rebuilds one line per value title from the samples of the last 10 minutes and moves
        /// the time axis to end now.
        /// </summary>
        private void UpdatePlot()
        {
            DateTime now = DateTime.Now;
            DateTime start = now - timeRange;
            var samples = LogHandler.Samples.Where(s => s.Time >= start).ToList();

            PlotModel.Series.Clear();
            foreach (string title in samples.SelectMany(s => s.Values.Keys).Distinct())
            {
                PlotModel.Series.Add(new LineSeries
                {
                    Title = title,
                    StrokeThickness = GraphSettings.StrokeThickness,
                    ItemsSource = samples
                        .Where(s => s.Values.ContainsKey(title))
                        .Select(s => new DataPoint(DateTimeAxis.ToDouble(s.Time), s.Values[title]))
                        .ToList()
                });
            }

            PlotModel.Axes[0].Minimum = DateTimeAxis.ToDouble(start);
            PlotModel.Axes[0].Maximum = DateTimeAxis.ToDouble(now);
            PlotModel.InvalidatePlot(true);
        }
    }
}
