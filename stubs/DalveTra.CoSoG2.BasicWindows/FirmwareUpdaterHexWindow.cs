// Stand-in for the framework's firmware updater window: sends an Intel HEX file to the device's boot loader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalveTra.Core.Threading;
using DalveTra.CoSoG2.InterfaceManager;
using DalveTra.MeCom.Core;

namespace DalveTra.CoSoG2.BasicWindows
{
    public class FirmwareUpdaterHexWindow : WindowBase
    {
        private readonly MeComQuerySet querySet;
        private readonly ListBox files = new() { Height = 150 };
        private readonly Button update = new() { Content = "Update", HorizontalAlignment = HorizontalAlignment.Left, MinWidth = 75 };
        private readonly ProgressBar progress = new() { Height = 16, Margin = new Thickness(0, 8, 0, 0) };
        private readonly TextBlock status = new() { Margin = new Thickness(0, 4, 0, 0), TextWrapping = TextWrapping.Wrap };

        public FirmwareUpdaterHexWindow(MeComQuerySet querySet)
        {
            this.querySet = querySet;
            Title = "Firmware Updater";
            Width = 600;
            SizeToContent = SizeToContent.Height;
            update.Margin = new Thickness(0, 8, 0, 0);
            update.Click += Update_Click;
            Content = new StackPanel { Margin = new Thickness(12), Children = { files, update, progress, status } };
        }

        public List<string> HexFileSearchPathList { get; } = new();

        /// <summary>Files whose name contains one of these strings are not listed.</summary>
        public List<string> HexFileSearchFilters { get; } = new();

        /// <summary>Lists the *.hex files of the search paths (relative to the application folder).</summary>
        public void Initialize()
        {
            files.Items.Clear();
            foreach (string path in HexFileSearchPathList)
            {
                string folder = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, path));
                if (!Directory.Exists(folder))
                    continue;
                foreach (string file in Directory.GetFiles(folder, "*.hex"))
                    if (!HexFileSearchFilters.Any(filter => Path.GetFileName(file).Contains(filter)))
                        files.Items.Add(file);
            }
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            if (files.SelectedItem is not string file)
            {
                status.Text = "Select a file.";
                return;
            }
            update.IsEnabled = false;
            progress.Value = 0;
            ThreadCreator thread = null;
            thread = new ThreadCreator(() => Send(file, thread), "Firmware Updater");
            thread.Start();
        }

        private void Send(string file, ThreadCreator thread)
        {
            string result;
            try
            {
                float version = querySet.Query(d => d.FirmwareVersion);
                Connector connector = Connector.Current;
                if (version < connector.FirmwareVersionFwUpdaterMin || version > connector.FirmwareVersionFwUpdaterMax)
                {
                    result = string.Format(CultureInfo.InvariantCulture, "Device not accepted: firmware {0:0.00} is outside {1:0.00} to {2:0.00}.",
                        version, connector.FirmwareVersionFwUpdaterMin, connector.FirmwareVersionFwUpdaterMax);
                }
                else
                {
                    List<(uint Address, byte[] Data)> records = ReadHexFile(file);
                    for (int i = 0; i < records.Count && !thread.CancellationToken.IsCancellationRequested; i++)
                    {
                        (uint address, byte[] data) = records[i];
                        querySet.Query(device => device.ProgramFirmware(address, data));
                        double percent = (i + 1) * 100.0 / records.Count;
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            progress.Value = percent;
                            status.Text = $"Sending {Path.GetFileName(file)}: {percent:0} %";
                        }));
                    }
                    result = $"Update done: {records.Count} records, {records.Sum(r => r.Data.Length)} bytes sent.";
                }
            }
            catch (Exception ex) when (ex is ComCommandException or FormatException or IOException)
            {
                result = "Update failed: " + ex.Message;
            }
            Dispatcher.BeginInvoke(new Action(() =>
            {
                status.Text = result;
                update.IsEnabled = true;
            }));
        }

        /// <summary>The data records of an Intel HEX file, with their full addresses.</summary>
        private static List<(uint Address, byte[] Data)> ReadHexFile(string file)
        {
            var records = new List<(uint, byte[])>();
            uint upperAddress = 0;
            string[] lines = File.ReadAllLines(file);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0)
                    continue;
                byte[] bytes = line.StartsWith(':') && line.Length % 2 == 1 ? Convert.FromHexString(line.AsSpan(1)) : null;
                if (bytes == null || bytes.Length < 5 || bytes.Length != bytes[0] + 5)
                    throw new FormatException($"Line {n + 1} is no valid record.");
                if (bytes.Sum(b => b) % 256 != 0)
                    throw new FormatException($"Line {n + 1}: checksum error.");
                byte[] data = bytes[4..^1];
                switch (bytes[3])
                {
                    case 0x00:
                        records.Add((upperAddress + (uint)(bytes[1] << 8 | bytes[2]), data));
                        break;
                    case 0x01:
                        return records;
                    case 0x04 when data.Length == 2:
                        upperAddress = (uint)(data[0] << 24 | data[1] << 16);
                        break;
                    case 0x03:
                    case 0x05:
                        break; // start address, not needed by the boot loader
                    default:
                        throw new FormatException($"Line {n + 1}: record type {bytes[3]:X2} not supported.");
                }
            }
            throw new FormatException("The end-of-file record is missing.");
        }
    }
}
