/*
 * Keeps this window's three UART group box headers in step with hardware info. The constructor
 * subscribes to the global HwInfoChanged event, and each notification rewrites every header with
 * the interface type reported for that UART.
 */
using System;
using System.Windows;
using DalveTra.MeCom.TEC;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Interaktionslogik für CommunicationWindow.xaml
    /// </summary>
    public partial class CommunicationWindow
    {
        public CommunicationWindow()
        {
            InitializeComponent();
            GlobalSettings.HwInfos.HwInfoChanged += HwInfos_HwInfoChanged;
        }

        private void HwInfos_HwInfoChanged(HwInfoProvider.HwInfo info)
        {
            // WPF controls may only be changed on their dispatcher thread, so the update is queued
            // there and not awaited.
            _ = Application.Current.Dispatcher.BeginInvoke(new Action(
                () => {
                    gbUart1.Header = "UART Interface 1 (" + info.Interfaces.Uart1InterfaceType + ")";
                    gbUart2.Header = "UART Interface 2 (" + info.Interfaces.Uart2InterfaceType + ")";
                    gbUart3.Header = "UART Interface 3 (" + info.Interfaces.Uart3InterfaceType + ")";
                })
            );
        }
    }
}
