// Stand-in for the framework's value log: once a second it samples every registered parameter marked
// "Show in Graph".
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.Core.Threading;
using DalveTra.CoSoG2.ComControls.BasicPar;

namespace DalveTra.CoSoG2.ComControls
{
    public class LogSample
    {
        public DateTime Time { get; init; }

        /// <summary>Value by parameter title ("id.instance name").</summary>
        public Dictionary<string, double> Values { get; init; }
    }

    public static class LogHandler
    {
        private static readonly List<LogSample> samples = new();
        private static ThreadCreator thread;

        public static event Action<LogSample> SampleAdded;

        public static IReadOnlyList<LogSample> Samples
        {
            get { lock (samples) return samples.ToArray(); }
        }

        public static void Initialize()
        {
            if (thread != null)
                return;
            thread = new ThreadCreator(Sample, "Log Handler");
            thread.Start();
        }

        private static void Sample()
        {
            while (!thread.CancellationToken.WaitHandle.WaitOne(1000))
            {
                var values = BasicParBase.Registered
                    .Where(p => p.ShowInGraph && p.Value is double)
                    .GroupBy(p => $"{p.MeParID}.{p.MeParInst} {p.Name}")
                    .ToDictionary(g => g.Key, g => (double)g.First().Value);
                if (values.Count == 0)
                    continue;
                var sample = new LogSample { Time = DateTime.Now, Values = values };
                lock (samples) samples.Add(sample);
                SampleAdded?.Invoke(sample);
            }
        }
    }
}
