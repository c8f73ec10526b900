/*
 * Lets the user write auto-tuning results for one channel, chosen by ChannelNr, through
 * DirectAccess, then fires a single config-write trigger. The window's drop-down handler enables
 * the write button only while the status selection is at index 4.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.CoSoG2.ComControls;
using DalveTra.CoSoG2.ComControls.BasicPar;

namespace DalveTra.CoSoG2.TEC {
	/// <summary>
	/// Interaction logic for TecAutoTuningWindow.xaml
	/// </summary>
	public partial class TecAutoTuningWindow : WindowBase {
		
		public byte ChannelNr { get; set; }
		
		public TecAutoTuningWindow(byte channelNr = 1) {
			ChannelNr = channelNr;
			// DataContext is set before InitializeComponent so XAML bindings resolve against this
			// window from the start.
			DataContext = this;
			InitializeComponent();
		}

		private void btnWriteAutoTuningResults_Click(object sender, RoutedEventArgs e) {
			if (rbUsePidResults.IsChecked == true) {
				// Each value is rounded to two decimals before writing, so 1.2345 is written as
				// 1.23.
				DirectAccess.SetValue(3010, ChannelNr, Math.Round(txtPidKp.GetActualValue(), 2));
				DirectAccess.SetValue(3011, ChannelNr, Math.Round(txtPidTi.GetActualValue(), 2));
				DirectAccess.SetValue(3012, ChannelNr, Math.Round(txtPidTd.GetActualValue(), 2));
			} else {
				DirectAccess.SetValue(3010, ChannelNr, Math.Round(txtPiKp.GetActualValue(), 2));
				DirectAccess.SetValue(3011, ChannelNr, Math.Round(txtPiTi.GetActualValue(), 2));
				// The PI result has no third term, so 0 goes to the ID the PID branch fills.
				DirectAccess.SetValue(3012, ChannelNr, 0f);
			}
			if (cbUseNominalTempResult.IsChecked == true) {
				DirectAccess.SetValue(3003, ChannelNr, Math.Round(txtCoarseTempRamp.GetActualValue(), 2));
				DirectAccess.SetValue(3002, ChannelNr, Math.Round(txtProximityWidth.GetActualValue(), 2));
			}
			if (cbUseDPartDamingResult.IsChecked == true) {
				DirectAccess.SetValue(3013, ChannelNr, Math.Round(txtDPartDamping.GetActualValue(), 2));
			}
			// Runs once, after every selected value is set.
			BasicParBase.WriteConfigTrigger();
		}

		private void dropDownAutoTuningStatus_RaiseUpdateSiblings(object sender, ComControlBase.UpdateSiblingsEventArgs e) {
			// Any index other than 4 disables the write button.
			if (dropDownAutoTuningStatus.Combo1.SelectedIndex == 4) {
				btnWriteResults.IsEnabled = true;
			} else {
				btnWriteResults.IsEnabled = false;
			}
		}
	}
}
