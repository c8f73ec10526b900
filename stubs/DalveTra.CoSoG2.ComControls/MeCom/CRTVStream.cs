// Stand-in for the framework's real-time value stream: samples each capture channel's parameter
// through the query set, keeping the samples keyed by the channel's position.
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.Core.Threading;
using DalveTra.MeCom.Core;

namespace DalveTra.MeCom.TEC.CRTVStream
{
    public class CRTVStreamSample
    {
        public DateTime Time { get; init; }

        /// <summary>Value by capture channel position.</summary>
        public Dictionary<int, double> Items { get; init; } = new();
    }

    /// <summary>One parameter to capture: at most one sample per inhibit time (s), or only on a change.</summary>
    public record CRTVStreamChannel(ushort MeParID, byte MeParInst, double InhibitTime, bool WriteOnChange);

    public class CRTVStreamHandler
    {
        private const int PeriodMs = 100;
        private static readonly TimeSpan KeptSpan = TimeSpan.FromHours(1);

        private readonly MeComQuerySet querySet;
        private readonly MeComG2Cmd cmd;
        private readonly List<CRTVStreamSample> samples = new();
        private CRTVStreamChannel[] channels = Array.Empty<CRTVStreamChannel>();
        private ThreadCreator thread;

        public CRTVStreamHandler(MeComQuerySet querySet)
        {
            this.querySet = querySet;
            cmd = new MeComG2Cmd(querySet);
        }

        /// <summary>Captures these channels from now on; the samples of earlier channels are dropped.</summary>
        public void Start(IEnumerable<CRTVStreamChannel> captureChannels)
        {
            lock (samples)
            {
                channels = captureChannels.ToArray();
                samples.Clear();
            }
            if (thread != null)
                return;
            thread = new ThreadCreator(Capture, "CRTV Stream");
            thread.Start();
        }

        /// <summary>
        /// The samples taken since the given time. With holdLastValues each sample also carries the last
        /// value of every channel that was not sampled at that moment.
        /// </summary>
        public List<CRTVStreamSample> GetSamplesSince(DateTime since, bool holdLastValues)
        {
            lock (samples)
            {
                var result = new List<CRTVStreamSample>();
                var last = new Dictionary<int, double>();
                foreach (CRTVStreamSample sample in samples)
                {
                    foreach (var item in sample.Items)
                        last[item.Key] = item.Value;
                    if (sample.Time >= since)
                        result.Add(new CRTVStreamSample { Time = sample.Time, Items = new Dictionary<int, double>(holdLastValues ? last : sample.Items) });
                }
                return result;
            }
        }

        private void Capture()
        {
            var lastTime = new Dictionary<int, DateTime>();
            var lastValue = new Dictionary<int, double>();
            CRTVStreamChannel[] captured = null;
            while (!thread.CancellationToken.WaitHandle.WaitOne(PeriodMs))
            {
                CRTVStreamChannel[] current;
                lock (samples) current = channels;
                if (current != captured)
                {
                    captured = current;
                    lastTime.Clear();
                    lastValue.Clear();
                }
                if (!querySet.IsReady)
                    continue;
                DateTime now = DateTime.Now;
                var sample = new CRTVStreamSample { Time = now };
                for (int i = 0; i < current.Length; i++)
                {
                    if (lastTime.TryGetValue(i, out DateTime t) && (now - t).TotalSeconds < current[i].InhibitTime)
                        continue;
                    double value;
                    try
                    {
                        value = Convert.ToDouble(cmd.GetValue(current[i].MeParID, current[i].MeParInst));
                    }
                    catch (Exception ex) when (ex is ComCommandException || ex is FormatException || ex is InvalidCastException)
                    {
                        continue;
                    }
                    if (current[i].WriteOnChange && lastValue.TryGetValue(i, out double old) && old == value)
                        continue;
                    lastTime[i] = now;
                    lastValue[i] = value;
                    sample.Items[i] = value;
                }
                if (sample.Items.Count == 0)
                    continue;
                lock (samples)
                {
                    if (current != channels)
                        continue;
                    samples.Add(sample);
                    samples.RemoveAll(s => s.Time < now - KeptSpan);
                }
            }
        }
    }
}
