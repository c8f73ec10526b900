// Stand-in for the framework's MeCom communication layer: a query set through which every command
// reaches the device stand-in, with the counters the statistics window shows.
using System;
using System.Threading;

namespace DalveTra.MeCom.Core
{
    public class ComCommandException : Exception
    {
        public ComCommandException(string message) : base(message)
        {
        }
    }

    public class MeComQuerySet
    {
        private long txCount, rxCount, errorCount;

        /// <summary>The connected device, null while none is connected.</summary>
        public DeviceStandIn Device { get; internal set; }

        /// <summary>Connected, version checked and every registered parameter read.</summary>
        public bool IsReady { get; private set; }

        public bool VersionIsOK { get; internal set; }

        public long TxCount => Interlocked.Read(ref txCount);

        public long RxCount => Interlocked.Read(ref rxCount);

        public long ErrorCount => Interlocked.Read(ref errorCount);

        /// <summary>Raised with the new state whenever IsReady changes.</summary>
        public event Action<bool> ReadyChanged;

        public void SetIsReady(bool isReady)
        {
            if (IsReady == isReady)
                return;
            IsReady = isReady;
            ReadyChanged?.Invoke(isReady);
        }

        /// <summary>Sends one command to the device and returns its answer.</summary>
        public T Query<T>(Func<DeviceStandIn, T> command)
        {
            DeviceStandIn device = Device;
            Interlocked.Increment(ref txCount);
            if (device == null)
            {
                Interlocked.Increment(ref errorCount);
                throw new ComCommandException("No device connected.");
            }
            try
            {
                T answer = command(device);
                Interlocked.Increment(ref rxCount);
                return answer;
            }
            catch (ComCommandException)
            {
                Interlocked.Increment(ref errorCount);
                throw;
            }
        }

        public void Query(Action<DeviceStandIn> command) => Query(device => { command(device); return true; });
    }

    public class MeComBasicCmd
    {
        private readonly MeComQuerySet querySet;

        public MeComBasicCmd(MeComQuerySet querySet)
        {
            this.querySet = querySet;
        }

        public void ResetDevice() => querySet.Query(device => device.Reset());
    }

    public class MeComG2Cmd
    {
        public enum MeParType { String }

        private readonly MeComQuerySet querySet;

        public MeComG2Cmd(MeComQuerySet querySet)
        {
            this.querySet = querySet;
        }

        public object GetBigData(byte? address, ushort parameterId, byte instance, MeParType type) =>
            querySet.Query(device => device.GetBigData(parameterId, instance));

        public object GetValue(ushort parameterId, byte instance) => querySet.Query(device => device.GetValue(parameterId, instance));

        public void SetValue(ushort parameterId, byte instance, object value) => querySet.Query(device => device.SetValue(parameterId, instance, value));
    }
}
