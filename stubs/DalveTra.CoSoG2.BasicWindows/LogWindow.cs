// Stand-in for the framework's log window: shows the value log and exports it as CSV.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalveTra.CoSoG2.ComControls;
using Microsoft.Win32;

namespace DalveTra.CoSoG2.BasicWindows
{
    public class LogWindow : WindowBase
    {
        private readonly ListBox list = new();

        public LogWindow()
        {
            Title = "Log";
            (Width, Height) = (700, 400);
            var export = new Button { Content = "Export CSV...", HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 0, 0, 6), Padding = new Thickness(8, 2, 8, 2) };
            export.Click += Export_Click;
            DockPanel.SetDock(export, Dock.Top);
            Content = new DockPanel { Margin = new Thickness(8), Children = { export, list } };
        }

        /// <summary>Part of the export file name; may be set from any thread.</summary>
        public string GenericDeviceInfoString { get; set; }

        public void Initialize()
        {
            foreach (LogSample sample in LogHandler.Samples)
                list.Items.Add(Format(sample));
            LogHandler.SampleAdded += sample => Dispatcher.BeginInvoke(new Action(() => list.Items.Add(Format(sample))));
        }

        private static string Format(LogSample sample) =>
            $"{sample.Time:HH:mm:ss}  " + string.Join("  ", sample.Values.Select(v => $"{v.Key}: {v.Value}"));

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog
            {
                FileName = $"{DateTime.Now:yyyy-MM-ddTHH-mm-ss}_{GenericDeviceInfoString}_Log.csv",
                Filter = "CSV files (*.csv)|*.csv"
            };
            if (dialog.ShowDialog(this) != true)
                return;
            IReadOnlyList<LogSample> samples = LogHandler.Samples;
            List<string> titles = samples.SelectMany(s => s.Values.Keys).Distinct().ToList();
            var lines = new List<string> { "Time;" + string.Join(";", titles) };
            foreach (LogSample sample in samples)
                lines.Add(sample.Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + ";" + string.Join(";",
                    titles.Select(t => sample.Values.TryGetValue(t, out double value) ? value.ToString(CultureInfo.InvariantCulture) : "")));
            File.WriteAllLines(dialog.FileName, lines);
        }
    }
}
