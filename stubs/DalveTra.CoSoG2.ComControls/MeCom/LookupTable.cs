// Stand-in for the framework's lookup table commands: parses the table's CSV file and sends its rows
// to the device stand-in, and reads the status of each channel's table.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using DalveTra.MeCom.Core;

namespace DalveTra.MeCom.TEC.LookupTable
{
    public enum LutG1Status
    {
        [Description("No table loaded")] None = 0,
        [Description("Running")] Running = 1,
        [Description("Searching start line")] SearchingStartLine = 2,
        [Description("Stopped")] Stopped = 3,
        [Description("Finished")] Finished = 4,
        [Description("Sweep waiting")] SweepWaiting = 5,
        [Description("Waiting for ambient temperature")] WaitingForTAMBWithin = 6,
    }

    public class LutG1Exception : Exception
    {
        public LutG1Exception(string message) : base(message)
        {
        }
    }

    public class LutG1Cmd
    {
        private readonly MeComQuerySet querySet;

        public LutG1Cmd(MeComQuerySet querySet)
        {
            this.querySet = querySet;
        }

        public LutG1Status GetStatus(byte? address, byte channel) => querySet.Query(device => device.GetLutStatus(channel));

        public int GetCurrentTableLine(byte? address, byte channel) => querySet.Query(device => device.GetLutLine(channel));

        /// <summary>
        /// Sends every row of numbers in the CSV file (separated by ';' or ','), reporting the progress
        /// in percent. Lines that hold no number, such as a header, are left out.
        /// </summary>
        public void DownloadLookupTable(byte? address, string filePath, Action<double, string> progress)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException($"Lookup Table file not found: {filePath}", filePath);
            var rows = new List<double[]>();
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] fields = line.Split(';', ',');
                var row = new double[fields.Length];
                bool isNumberRow = true;
                for (int i = 0; i < fields.Length && isNumberRow; i++)
                    isNumberRow = double.TryParse(fields[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out row[i]);
                if (isNumberRow)
                    rows.Add(row);
            }
            if (rows.Count == 0)
                throw new LutG1Exception("The Lookup Table file holds no rows!");
            for (int i = 0; i < rows.Count; i++)
            {
                querySet.Query(device => device.LoadLookupTableRow(i, rows[i]));
                progress(100.0 * (i + 1) / rows.Count, $"Sent line {i + 1} of {rows.Count}");
            }
        }
    }
}
