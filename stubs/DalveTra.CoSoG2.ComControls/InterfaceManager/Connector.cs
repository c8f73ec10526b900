// Stand-in for the framework's interface manager: finds the device stand-in while the criteria allow
// it, checks identification, branch and firmware range, reads every registered parameter, sets the
// query set ready and then polls the registered parameters about once a second.
using System;
using System.Linq;
using System.Windows;
using DalveTra.Core.Diagnostics;
using DalveTra.Core.Threading;
using DalveTra.CoSoG2.ComControls;
using DalveTra.CoSoG2.ComControls.BasicPar;
using DalveTra.MeCom.Core;

namespace DalveTra.CoSoG2.InterfaceManager
{
    public class FtdiCriteria
    {
        public bool Use { get; set; }

        public bool TryConnecting { get; set; }
    }

    public class GeneralCriteria
    {
        public string DeviceIdentification { get; set; } = "";

        public int BranchId { get; set; }
    }

    public class ConnectionCriteria
    {
        public FtdiCriteria Ftdi { get; } = new();

        public GeneralCriteria General { get; } = new();
    }

    public class Connector
    {
        private ThreadCreator thread;
        private string lastRefusal;

        public Connector()
        {
            ComInterface.QuerySet = QuerySet;
            Current = this;
        }

        /// <summary>The connector created last; the criteria window edits its criteria.</summary>
        public static Connector Current { get; private set; }

        public float FirmwareVersionMin { get; set; }

        public float FirmwareVersionMax { get; set; }

        public float FirmwareVersionFwUpdaterMin { get; set; }

        public float FirmwareVersionFwUpdaterMax { get; set; }

        public ConnectionCriteria LiveConnectionCriteria { get; } = new();

        public MeComQuerySet QuerySet { get; } = new();

        /// <summary>Every check must return true before the query set is set ready.</summary>
        public event Func<bool> AreParameterLoadedCheck;

        public void StartConnecting()
        {
            if (thread != null)
                return;
            thread = new ThreadCreator(Run, "Interface Connector");
            thread.Start();
        }

        /// <summary>Registers the parameter control of every window created so far.</summary>
        public void CollectAllWindowElements()
        {
            foreach (Window window in Application.Current.Windows)
                Collect(window);
        }

        private static void Collect(object element)
        {
            if (element is ComControlBase control)
                control.Register();
            if (element is DependencyObject dependencyObject)
                foreach (object child in LogicalTreeHelper.GetChildren(dependencyObject).Cast<object>().ToArray())
                    Collect(child);
        }

        private void Run()
        {
            while (!thread.CancellationToken.IsCancellationRequested)
            {
                try
                {
                    if (QuerySet.IsReady && GetRefusal(DeviceStandIn.Instance) == null)
                        Poll();
                    else
                        SetUp();
                }
                catch (ComCommandException ex)
                {
                    TraceLog.Warn("Connection: {0}", ex.Message);
                    QuerySet.SetIsReady(false);
                }
                thread.CancellationToken.WaitHandle.WaitOne(QuerySet.IsReady ? 1000 : 200);
            }
        }

        private void SetUp()
        {
            DeviceStandIn device = DeviceStandIn.Instance;
            string refusal = GetRefusal(device);
            if (refusal != null)
            {
                QuerySet.SetIsReady(false);
                QuerySet.Device = null;
                QuerySet.VersionIsOK = false;
                if (refusal != lastRefusal)
                    TraceLog.Info("Not connected: {0}", refusal);
                lastRefusal = refusal;
                return;
            }
            lastRefusal = null;
            QuerySet.Device = device;
            QuerySet.VersionIsOK = device.FirmwareVersion >= FirmwareVersionMin && device.FirmwareVersion <= FirmwareVersionMax;
            if (!QuerySet.VersionIsOK)
                return;
            Poll();
            if (AreParameterLoadedCheck == null || AreParameterLoadedCheck.GetInvocationList().All(check => ((Func<bool>)check)()))
            {
                TraceLog.Info("Connected to {0}, firmware {1}", device.Identification.Trim(), device.FirmwareVersion);
                QuerySet.SetIsReady(true);
            }
        }

        /// <summary>Why the criteria do not allow a link to the device, null where they do.</summary>
        private string GetRefusal(DeviceStandIn device)
        {
            ConnectionCriteria criteria = LiveConnectionCriteria;
            return !criteria.Ftdi.Use || !criteria.Ftdi.TryConnecting ? "connecting is switched off" :
                device.Identification != criteria.General.DeviceIdentification ? $"device identification \"{device.Identification}\" not accepted" :
                device.BranchId != criteria.General.BranchId ? $"branch {device.BranchId} not accepted" : null;
        }

        /// <summary>Reads every registered parameter; a failed read ends the pass.</summary>
        private void Poll()
        {
            foreach (BasicParBase par in BasicParBase.Registered)
                par.Read();
        }
    }
}
