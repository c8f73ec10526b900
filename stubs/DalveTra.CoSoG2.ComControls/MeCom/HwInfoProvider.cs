// Stand-in for the framework's hardware information: reads the device type and serial number once the
// query set is ready and derives the channel, input, GPIO and UART facts from the device type.
using System;
using System.ComponentModel;
using DalveTra.Core.Diagnostics;
using DalveTra.MeCom.Core;

namespace DalveTra.MeCom.TEC
{
    public enum TecDeviceType
    {
        [Description("Unknown")] Unknown = 0,
        [Description("TEC-1CH")] SingleChannel = 1,
        [Description("TEC-2CH")] DualChannel = 2,
    }

    public class HwInfoProvider
    {
        public class HwInfo
        {
            public event Action<HwInfo> HwInfoChanged;

            public MeComQuerySet QuerySet { get; set; }

            public TecDeviceType DeviceType { get; private set; }

            public int SerialNumber { get; private set; }

            public bool IsDoubleBipolar => DeviceType == TecDeviceType.DualChannel;

            public int GpioNrOf => IsDoubleBipolar ? 10 : 4;

            public HrLrMeasInfo HrLrMeas { get; private set; } = new(TecDeviceType.Unknown);

            public InterfaceInfo Interfaces { get; private set; } = new(TecDeviceType.Unknown);

            public void Initialize()
            {
                QuerySet.ReadyChanged += isReady =>
                {
                    if (isReady)
                        Read();
                };
                if (QuerySet.IsReady)
                    Read();
            }

            private void Read()
            {
                try
                {
                    var cmd = new MeComG2Cmd(QuerySet);
                    DeviceType = (TecDeviceType)Convert.ToInt32(cmd.GetValue(DeviceStandIn.DeviceTypeParameter, 1));
                    SerialNumber = Convert.ToInt32(cmd.GetValue(DeviceStandIn.SerialNumberParameter, 1));
                }
                catch (ComCommandException ex)
                {
                    TraceLog.Warn("HwInfo: {0}", ex.Message);
                    return;
                }
                HrLrMeas = new HrLrMeasInfo(DeviceType);
                Interfaces = new InterfaceInfo(DeviceType);
                HwInfoChanged?.Invoke(this);
            }
        }

        /// <summary>Which HR and LR inputs are fitted, indexed by input number from 1.</summary>
        public class HrLrMeasInfo
        {
            internal HrLrMeasInfo(TecDeviceType type)
            {
                bool dual = type == TecDeviceType.DualChannel;
                HrChPresent = new[] { false, type != TecDeviceType.Unknown, dual };
                LrChPresent = new[] { false, type != TecDeviceType.Unknown, type != TecDeviceType.Unknown, dual, dual };
            }

            public bool[] HrChPresent { get; }

            public bool[] LrChPresent { get; }

            /// <summary>Supply voltage of the LR input bridges in volts.</summary>
            public float LrVps { get; } = 2.5f;
        }

        public class InterfaceInfo
        {
            internal InterfaceInfo(TecDeviceType type)
            {
                Uart1InterfaceType = type == TecDeviceType.Unknown ? "-" : "USB";
                Uart2InterfaceType = type == TecDeviceType.Unknown ? "-" : "RS485";
                Uart3InterfaceType = type == TecDeviceType.DualChannel ? "RS485 / CAN" : type == TecDeviceType.Unknown ? "-" : "TTL";
            }

            public string Uart1InterfaceType { get; }

            public string Uart2InterfaceType { get; }

            public string Uart3InterfaceType { get; }
        }
    }
}
