/*
 * Shows values from a TEC real-time stream on two OxyPlot charts, each with a time axis along the
 * bottom and a value axis on the right. The constructor builds both plot models and subscribes to
 * changes on each time axis. A load click rebuilds the series from the current capture items,
 * reads the chosen time frame and fetches samples covering it. It then appends them to seriesData,
 * whose lists are the series' ItemsSource, and resets both time axes to end at the current time.
 * While LinkTimeAxes is true, a pan or zoom on one time axis is copied to the other.
 */
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.Core;
using DalveTra.Core.PropHelper;
using DalveTra.MeCom.TEC.CRTVStream;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalveTra.CoSoG2.CoSo;
using OxyPlot.Legends;
using LineSeries = OxyPlot.Series.LineSeries;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// TEC RealTimeGraph
    /// </summary>
    public partial class TecRealTimeGraphWindow : WindowBase
    {
        #region Members

        /// <summary>
        /// Sizes the model array and every per-graph loop, but the unit-set initializer in
        /// Initialize creates exactly two sets, so changing this count means changing that
        /// initializer too.
        /// </summary>
        private const int nrOfGraphs = 2;

        private MainWindow mainWindow;
        /// <summary>
        /// Stays zero until the first load click, so the axis built in the constructor starts with
        /// its minimum equal to its maximum.
        /// </summary>
        private double captureTimeFrameSeconds;
        /// <summary>
        /// Holds one point list per capture item, in capture-item order; each list is also a
        /// series' ItemsSource, so points added here appear after the plot is invalidated.
        /// </summary>
        internal List<List<DataPoint>> seriesData = new List<List<DataPoint>>();

        /// <summary>
        /// Properties (NotifyProperty from DalveTra.Core)
        /// </summary>
        protected NotifyProperty Props;
        private DateTime graphStartDateTime = DateTime.Now;
        private PlotModel[] tempPlotModels = new PlotModel[nrOfGraphs];

        /// <summary>
        /// SyncAxes reads this on every time-axis change, so turning it off stops mirroring at
        /// once.
        /// </summary>
        public bool LinkTimeAxes
        {
            get => Props.Get(true);
            set => Props.Set(value);
        }
        public PlotModel TempPlotModel0 => tempPlotModels[0];
        public PlotModel TempPlotModel1 => tempPlotModels[1];

        public event PropertyChangedEventHandler PropertyChanged = (sender, args) => { };

        #endregion

        #region Methods

        public TecRealTimeGraphWindow()
        {
            Props = new NotifyProperty(this);
            DataContext = this; //bind directly to this window

            mainWindow = (MainWindow)Application.Current.MainWindow;

            // Initialize PlotModel
            for (int iModel = 0; iModel < nrOfGraphs; iModel++)
            {
                tempPlotModels[iModel] = new PlotModel();
                tempPlotModels[iModel].Legends.Add(new Legend
                {
                    LegendPlacement = LegendPlacement.Outside,
                    LegendPosition = LegendPosition.BottomLeft,
                    LegendOrientation = LegendOrientation.Horizontal
                });
                // Added first, so it is Axes[0]; UpdateChartArea and SyncAxes rely on that index
                // to reach the time axis.
                tempPlotModels[iModel].Axes.Add(new DateTimeAxis
                {
                    Title = "Time [HH:mm:ss]",
                    Position = AxisPosition.Bottom,
                    StringFormat = "HH:mm:ss",
                    IntervalType = DateTimeIntervalType.Seconds,
                    IntervalLength = GraphSettings.DateTimeAxisSettings.IntervalLength,
                    MajorGridlineStyle = LineStyle.Dash,
                    TitleFontWeight = OxyPlot.FontWeights.Bold,
                    Minimum = DateTimeAxis.ToDouble(graphStartDateTime),
                    Maximum = DateTimeAxis.ToDouble(graphStartDateTime.AddSeconds(captureTimeFrameSeconds)),
                    IsPanEnabled = true,
                    IsZoomEnabled = true // Mouse wheel zoom
                });
                tempPlotModels[iModel].Axes.Add(new LinearAxis
                {
                    Position = AxisPosition.Right,
                    MinimumPadding = GraphSettings.LinearAxisSettings.Padding,
                    MaximumPadding = GraphSettings.LinearAxisSettings.Padding,
                    MajorGridlineStyle = LineStyle.Dash,
                    TitleFontWeight = OxyPlot.FontWeights.Bold
                });
                // Both models share one handler, which works out from the sender which chart
                // changed.
                tempPlotModels[iModel].Axes[0].AxisChanged += SyncAxes;
            }

            this.InitializeComponent();
        }

        /// <summary>
        /// Rebuilds both charts from the current capture items, dropping earlier series and points
        /// before any new samples are added.
        /// </summary>
        private void Initialize()
        {
            var captureItems = mainWindow.ApplicationSettingsWindow.CaptureItems;
            seriesData.Clear();
            for (int iModel = 0; iModel < nrOfGraphs; iModel++)
            {
                tempPlotModels[iModel].Series.Clear();
            }

            // A set per graph keeps each unit once; three items on graph 0 with units °C, °C and A
            // give a title containing °C and A once each.
            var yAxisUnitSets = new HashSet<string>[nrOfGraphs] { new HashSet<string>(), new HashSet<string>() }; // To avoid duplicates
            foreach (var (value, i) in captureItems.Select((value, i) => (value, i)))
            {
                // Must be 0 or 1, since it indexes the two-element model and unit-set arrays.
                int graphIndex = value.GraphAssignmentIndex;
                var seriesCollection = new List<DataPoint>();

                // Define the series
                tempPlotModels[graphIndex].Series.Add(new LineSeries()
                {
                    Title = $"{value.MeParID}.{value.MeParInst}\t{value.ParShortName}",
                    ItemsSource = seriesCollection,
                    StrokeThickness = GraphSettings.StrokeThickness,
                    TrackerFormatString = $"Parameter:\t{value.MeParID}.{value.MeParInst} - {value.ParShortName}\n" +
                                             $"DateTime:\t{{2}}\n" +
                                             $"Value:\t\t{{4:0.#####}} {value.ParUnit}"
                });

                // An item without a unit still adds "#" to the axis title.
                if (string.IsNullOrEmpty(value.ParUnit))
                {
                    yAxisUnitSets[value.GraphAssignmentIndex].Add("#");
                }
                else
                {
                    yAxisUnitSets[value.GraphAssignmentIndex].Add(value.ParUnit);
                }

                seriesData.Add(seriesCollection);
            }

            for (int graphIndex = 0; graphIndex < nrOfGraphs; graphIndex++)
            {
                tempPlotModels[graphIndex].Axes[1].Title = string.Join(", ", yAxisUnitSets[graphIndex]);
                // A palette sized to the series count gives each series on a graph its own hue.
                tempPlotModels[graphIndex].DefaultColors = OxyPalettes.HueDistinct(tempPlotModels[graphIndex].Series.Count).Colors;
            }
        }

        /// <summary>
        /// Each sample item's Key is used as a position in seriesData, so keys are expected to
        /// match capture-item order as built by Initialize.
        /// </summary>
        private void UpdateValues(List<CRTVStreamSample> samples)
        {
            var captureItems = mainWindow.ApplicationSettingsWindow.CaptureItems;
            foreach (var series in samples)
            {
                foreach (var item in series.Items)
                {
                    // NaN values are skipped rather than plotted.
                    if (item.Value != null && !double.IsNaN(item.Value))
                    {
                        seriesData[item.Key].Add(new DataPoint(DateTimeAxis.ToDouble(series.Time), item.Value));
                    }
                }
            }

            UpdateChartArea(false);
        }

        private void UpdateChartArea(bool resetAxes = false)
        {
            // Puts the window's right edge at the current time; with 60 seconds at 12:00:00 the
            // axis spans 11:59:00 to 12:00:00.
            graphStartDateTime = DateTime.Now.AddSeconds(-captureTimeFrameSeconds);
            for (int i = 0; i < nrOfGraphs; i++)
            {
                tempPlotModels[i].Axes[0].Minimum = DateTimeAxis.ToDouble(graphStartDateTime);
                tempPlotModels[i].Axes[0].Maximum = DateTimeAxis.ToDouble(graphStartDateTime.AddSeconds(captureTimeFrameSeconds));
                // Reset clears the user's pan or zoom, so the new minimum and maximum are shown;
                // without it a zoomed view would stay in place.
                if (resetAxes)
                    tempPlotModels[i].Axes[0].Reset();

                // Passing true makes OxyPlot reread the series data, so newly added points are
                // drawn.
                tempPlotModels[i].InvalidatePlot(true);
            }
        }

        private void SyncAxes(object sender, AxisChangedEventArgs e)
        {
            if (!LinkTimeAxes) return;

            DateTimeAxis changedAxis = sender as DateTimeAxis;
            // Finds which chart raised the event by checking whether the axis belongs to chart 0.
            bool isTopAxisChanged = tempPlotModels[0].Axes.Contains(changedAxis);
            switch (e.ChangeType)
            {
                // Only pan and zoom are copied; every other change type falls through and is
                // ignored.
                case AxisChangeTypes.Pan:
                case AxisChangeTypes.Zoom:
                    if (isTopAxisChanged)
                    {
                        // The other chart's time axis is reset first, so its own earlier zoom does
                        // not override the copied range.
                        tempPlotModels[1].Axes[0].Reset();
                        tempPlotModels[1].Axes[0].Minimum = changedAxis.ActualMinimum;
                        tempPlotModels[1].Axes[0].Maximum = changedAxis.ActualMaximum;
                        tempPlotModels[1].InvalidatePlot(true);
                    }
                    else
                    {
                        tempPlotModels[0].Axes[0].Reset();
                        tempPlotModels[0].Axes[0].Minimum = changedAxis.ActualMinimum;
                        tempPlotModels[0].Axes[0].Maximum = changedAxis.ActualMaximum;
                        tempPlotModels[0].InvalidatePlot(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears any pan or zoom on both charts, then moves the time window to end at the current
        /// time.
        /// </summary>
        private void ResetAxes()
        {
            tempPlotModels[0].ResetAllAxes();
            tempPlotModels[1].ResetAllAxes();
            UpdateChartArea();
        }

        private void btnResetGraph_Click(object sender, RoutedEventArgs e)
        {
            ResetAxes();
        }

        private void btnGraphParameterSettings_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ApplicationSettingsWindow.ShowAndFocus();
        }

        private void btnLoadData_Click(object sender, RoutedEventArgs e)
        {
            // With no capture items the click does nothing and the existing charts are left as
            // they are.
            if (!mainWindow.ApplicationSettingsWindow.CaptureItems.Any())
                return;

            Initialize();

            var streamHandler = mainWindow.ApplicationSettingsWindow.CRTVStreamHandler;
            var timeFrameContent = (cbCaptureTimeFrame.SelectedItem as ComboBoxItem).Content as string;
            captureTimeFrameSeconds = Convert.ToDouble(timeFrameContent);
            // Fetches only samples newer than now minus the chosen time frame, so the data matches
            // the axis window set afterwards.
            var samples = streamHandler.GetSamplesSince(DateTime.Now - TimeSpan.FromSeconds(captureTimeFrameSeconds), true);

            UpdateValues(samples);
            // Runs after the data is loaded, so the time axes span exactly the new time frame,
            // ending at the current time.
            ResetAxes();
        }
    #endregion
    }
}
