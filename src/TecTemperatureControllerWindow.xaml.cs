using System;
using System.Windows;
using System.Windows.Controls;
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.Core.PropHelper;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Temperature controller settings of one TEC channel.
    /// </summary>
    public partial class TecTemperatureControllerWindow : WindowBase
    {
        public byte ChannelNr { get; set; }

        public TecAutoTuningWindow SubWindowAutoTuning { get; }

        /// <summary>
        /// Raised with the channel, the thermal model and the output stage input whenever one of
        /// the two drop-downs changes; a drop-down that shows nothing counts as its enum's first
        /// member.
        /// </summary>
        public event Action<byte, ThermalModelEnum, OutputStageInputSelectionEnum> ControlModeChanged;

        public TecTemperatureControllerWindow(byte channelNr)
        {
            ChannelNr = channelNr;
            // Set before InitializeComponent so the controls' instance bindings find ChannelNr.
            DataContext = this;
            InitializeComponent();

            SubWindowAutoTuning = new TecAutoTuningWindow(channelNr);

            dropDownThermalModel.UserSelectedNumber.PropObservableChanged += ControlMode_PropObservableChanged;
            ssOutputStageInputSelection.UserSelectedNumber.PropObservableChanged += ControlMode_PropObservableChanged;
        }

        /// <summary>
        /// Points the second set of output stage limits at channel 2. Must run before the controls
        /// are collected, as the parameters are registered with the instance they have then.
        /// </summary>
        public void InitializeCh2Controls()
        {
            numOutCurrLimitCh2.MeParInst = 2;
            numOutVoltLimitCh2.MeParInst = 2;
        }

        /// <summary>
        /// Attached to the operating mode drop-down: channel 2's limits are shown only in the two
        /// parallel modes (index 1 and 2), where channel 1 drives both output stages.
        /// </summary>
        public void OperatingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = ((ComboBox)sender).SelectedIndex;
            gbCh2OutputLimits.Visibility = selectedIndex == 1 || selectedIndex == 2 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ControlMode_PropObservableChanged(object sender, PropObservableEventArgs<int?> e)
        {
            // Option numbers equal the enum values, and null maps to 0, the first member.
            ControlModeChanged?.Invoke(ChannelNr,
                (ThermalModelEnum)(dropDownThermalModel.UserSelectedNumber.Value ?? 0),
                (OutputStageInputSelectionEnum)(ssOutputStageInputSelection.UserSelectedNumber.Value ?? 0));
        }

        private void btnAutoTuning_Click(object sender, RoutedEventArgs e)
        {
            SubWindowAutoTuning.ShowAndFocus();
        }
    }
}
