/*
 * A window for one channel's LR input settings, which also answers custom commands arriving over
 * TCP. The constructor subscribes to the static SeSoTCPCommandHandler event. If a message's second
 * field is "LRx" and its third is "LoadDefault", the handler writes four default values for
 * ChannelNr and replies "OK". Other LRx sub-commands get an error reply, and all other messages
 * return null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.CoSoG2.ComControls;
using DalveTra.CoSoG2.SeSoTCP;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// LR Input window
    /// </summary>
    public partial class TecLrInputWindow : WindowBase
    {
        public byte ChannelNr { get; set; }

        public TecLrInputWindow(byte channelNr = 1) : base()
        {
            ChannelNr = channelNr;
            // Makes XAML bindings resolve against this window, for example against ChannelNr.
            DataContext = this;

            InitializeComponent();

            SeSoTCPCommandHandler.OnProcessCustomCommand += SeSoTCPCommandHandler_OnProcessCustomCommand;
        }

        /// <summary>
        /// Reads fields 1 and 2 without a length check, so when field 1 is "LRx" the list must hold
        /// at least three entries.
        /// </summary>
        private List<string> SeSoTCPCommandHandler_OnProcessCustomCommand(List<string> rxFields)
        {
            if(rxFields[1] == "LRx")
            {
                if (rxFields[2] == "LoadDefault")
                {
                    // Invoke is synchronous, so all four values have been written before "OK" is
                    // returned.
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                                          new Action(() =>
                                                          {
                                                              DirectAccess.SetValue(6010, ChannelNr, 5600.0f);
                                                              DirectAccess.SetValue(6013, ChannelNr, GlobalSettings.HwInfos.HrLrMeas.LrVps);
                                                              DirectAccess.SetValue(6011, ChannelNr, 0.0f);
                                                              DirectAccess.SetValue(6012, ChannelNr, 1.0f);
                                                          }));

                    return new List<string> { "OK" };
                }

                return new List<string> { "Unknown LRx sub command" };
            }

            // Null is returned for any message whose second field is not "LRx".
            return null;
        }

    }
}
