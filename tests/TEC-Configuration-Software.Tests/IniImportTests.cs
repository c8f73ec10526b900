using System;
using System.IO;
using System.Linq;
using System.Threading;
using DalveTra.CoSoG2.ComControls;
using DalveTra.CoSoG2.InterfaceManager;
using DalveTra.CoSoG2.TEC;
using DalveTra.MeCom.Core;
using Microsoft.Win32;
using Xunit;

namespace DalveTra.CoSoG2.TEC.Tests
{
    /// <summary>
    /// File > Import INI Configuration: IniImport.RunIniImport, DirectAccess and the parameter layer,
    /// connected to the device stand-in as MainWindow.Window_Loaded connects them.
    /// </summary>
    public class IniImportTests
    {
        private static readonly Connector connector = Connect();

        // With a static constructor the connector is made before any test, not at the first read
        // of the field.
        static IniImportTests()
        {
        }

        private static Connector Connect()
        {
            var interfaceConnector = new Connector { FirmwareVersionMin = GlobalSettings.FirmwareVersionMin, FirmwareVersionMax = GlobalSettings.FirmwareVersionMax };
            interfaceConnector.LiveConnectionCriteria.Ftdi.Use = true;
            interfaceConnector.LiveConnectionCriteria.Ftdi.TryConnecting = true;
            interfaceConnector.LiveConnectionCriteria.General.DeviceIdentification = GlobalSettings.IdentificationString;
            interfaceConnector.LiveConnectionCriteria.General.BranchId = GlobalSettings.BranchId;
            interfaceConnector.AreParameterLoadedCheck += DirectAccess.AreBasicParComsInitialized;
            interfaceConnector.StartConnecting();
            DirectAccess.Initialize();
            SpinWait.SpinUntil(() => interfaceConnector.QuerySet.IsReady, 5000);
            return interfaceConnector;
        }

        private static void Import(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), $"tec-ini-import-{Guid.NewGuid()}.ini");
            File.WriteAllLines(path, new[] { "[SRV_PAR]" }.Concat(lines).Append("[BIG_PAR]"));
            try
            {
                Assert.True(connector.QuerySet.IsReady);
                IniImport.RunIniImport(new OpenFileDialog { FileName = path });
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static object Device(ushort id, byte instance) => DeviceStandIn.Instance.GetValue(id, instance);

        private static int SerialNumber => (int)DirectAccess.GetValue(102, 1);

        [Fact]
        public void EachKeyReachesItsParameterAndInstance()
        {
            Import("label_PAR_TEC1_Set_I=1.25", "label_PAR_TEC2_Set_I=0.75", "label_PAR_TEMP2_REGUL_NOM=31.5", "label_PAR_TSINK1_FIXED_TEMP=-4e1");

            Assert.Equal(1.25, Device(2020, 1));
            Assert.Equal(0.75, Device(2020, 2));
            Assert.Equal(31.5, Device(3000, 2));
            Assert.Equal(-40.0, Device(52201, 1));
        }

        [Fact]
        public void CalibrationKeysNeedTheDevicesSerialNumber()
        {
            Import($"label_PAR_VER_HW_SERNR={SerialNumber + 1}", "label_PAR_TS1_ADCADJ_A0=0.5");
            Assert.Equal(0.0, Device(6011, 1));

            Import($"label_PAR_VER_HW_SERNR={SerialNumber}", "label_PAR_TS1_ADCADJ_A0=0.5", "label_PAR_ME_TSINK_RV2=5600");
            Assert.Equal(0.5, Device(6011, 1));
            Assert.Equal(5600.0, Device(6010, 2));
        }

        [Fact]
        public void ASecondFileDoesNotWriteTheKeysOfTheFirstAgain()
        {
            Import($"label_PAR_VER_HW_SERNR={SerialNumber}", "label_PAR_ME_TOBJ_RV1=1000", "label_PAR_TEC2_LIMIT_U=12");
            DirectAccess.SetValue(6002, 1, 2200.0);
            DirectAccess.SetValue(2031, 2, 8.0);

            Import("label_PAR_TEC2_LIMIT_I=2.5");

            Assert.Equal(2.5, Device(2030, 2));
            Assert.Equal(2200.0, Device(6002, 1));
            Assert.Equal(8.0, Device(2031, 2));
        }
    }
}
