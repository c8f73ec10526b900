// Stand-in for the controller device, which is not here. A plain in-process parameter table keyed by
// (id, instance): the device type and serial number are preset, every other value is 0 (text parameters
// empty) until written. No thermal simulation, no random values. It also holds the identification and
// firmware version that a connection checks, the lookup table it was sent with a status per channel,
// the firmware image its boot loader was sent, and a reset. The licence status parameters read as a
// trial and refuse every write.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DalveTra.MeCom.TEC;
using DalveTra.MeCom.TEC.LookupTable;

namespace DalveTra.MeCom.Core
{
    public class DeviceStandIn
    {
        public const ushort DeviceTypeParameter = 100;
        public const ushort SerialNumberParameter = 102;
        private const ushort LutStartParameter = 52002;
        private const ushort LutStopParameter = 52003;

        /// <summary>The status of each feature licence: 1 is a trial.</summary>
        private static readonly ushort[] LicenceStatusParameters = { 53101, 53121, 53131 };

        /// <summary>Parameters that hold text: display texts and the user notes.</summary>
        private static readonly ushort[] TextParameters = { 6024, 6025, 6026, 52100 };

        private const int LutChannelCount = 4;

        private readonly Dictionary<(ushort, byte), object> parameters = new();
        private readonly DateTime bootTime = DateTime.Now;
        private List<double[]> lookupTable = new();
        private readonly LutG1Status[] lutStatus = new LutG1Status[LutChannelCount + 1];
        private readonly SortedDictionary<uint, byte[]> firmwareImage = new();
        private int resetCount;

        public DeviceStandIn()
        {
            parameters[(DeviceTypeParameter, 1)] = (double)TecDeviceType.DualChannel;
            parameters[(SerialNumberParameter, 1)] = 4711.0;
        }

        /// <summary>The one device the connector finds.</summary>
        public static DeviceStandIn Instance { get; } = new();

        public string Identification { get; } = "8065-TEC SW G01     ";

        public int BranchId { get; } = 0;

        public float FirmwareVersion { get; } = 6.32f;

        public object GetValue(ushort id, byte instance)
        {
            if (LicenceStatusParameters.Contains(id))
                return 1.0;
            lock (parameters)
                return parameters.TryGetValue((id, instance), out object value) ? value : TextParameters.Contains(id) ? "" : 0.0;
        }

        public void SetValue(ushort id, byte instance, object value)
        {
            if (LicenceStatusParameters.Contains(id))
                throw new ComCommandException($"Parameter {id}.{instance} is read-only.");
            object stored = TextParameters.Contains(id) ? Convert.ToString(value, CultureInfo.InvariantCulture) : Convert.ToDouble(value, CultureInfo.InvariantCulture);
            lock (parameters)
            {
                // Start and stop are commands: a nonzero write acts on a loaded table, and no value is kept.
                if (id == LutStartParameter || id == LutStopParameter)
                {
                    if ((double)stored != 0 && instance >= 1 && instance <= LutChannelCount && lookupTable.Count > 0)
                        lutStatus[instance] = id == LutStartParameter ? LutG1Status.Running : LutG1Status.SearchingStartLine;
                    return;
                }
                parameters[(id, instance)] = stored;
            }
        }

        /// <summary>Parameter 217: the statistics of the device's own state, one line per part.</summary>
        public string GetBigData(ushort id, byte instance)
        {
            if (id != 217)
                throw new ComCommandException($"Parameter {id}.{instance} holds no big data.");
            var text = new StringBuilder();
            text.AppendLine("Task\tState\tValue");
            lock (parameters)
            {
                text.AppendLine($"Uptime\tRunning\t{(DateTime.Now - bootTime).TotalSeconds:0} s");
                text.AppendLine($"Parameters\tReady\t{parameters.Count}");
                text.AppendLine($"LookupTable\t{lutStatus[1]}\t{lookupTable.Count} rows");
                text.AppendLine($"Resets\tDone\t{resetCount}");
            }
            return text.ToString();
        }

        public void Reset()
        {
            lock (parameters)
            {
                resetCount++;
                lookupTable = new();
                Array.Clear(lutStatus);
            }
        }

        /// <summary>Takes one row of the table; row 0 starts a new table. A loaded table waits for its start.</summary>
        public void LoadLookupTableRow(int index, double[] row)
        {
            lock (parameters)
            {
                if (index == 0)
                    lookupTable = new();
                lookupTable.Add(row);
                for (int channel = 1; channel <= LutChannelCount; channel++)
                    lutStatus[channel] = LutG1Status.SearchingStartLine;
            }
        }

        public LutG1Status GetLutStatus(byte channel)
        {
            lock (parameters) return lutStatus[channel];
        }

        /// <summary>The stand-in does not step through the table: a running table stays on its first line.</summary>
        public int GetLutLine(byte channel) => 0;

        /// <summary>The boot loader: keeps each block of the firmware image at its address.</summary>
        public void ProgramFirmware(uint address, byte[] data)
        {
            lock (parameters)
                firmwareImage[address] = data;
        }
    }
}
