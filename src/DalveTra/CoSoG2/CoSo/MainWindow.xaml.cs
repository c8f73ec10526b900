/*
 * On load, this window builds a device connector and creates every tool window and channel popup
 * up front. It wires their change events and starts a one-second timer for the trial-license
 * warning. Operating-mode, per-channel control-mode and hardware-info changes all funnel into one
 * restartable 100 ms DispatcherTimer, so a burst of changes produces a single UpdateViewType pass.
 * That pass repositions each channel's widgets and shows or collapses them. Per-channel state sits
 * in arrays indexed by channel number 1 to 4, with slot 0 unused. Many menu and button handlers
 * only bring forward a window that Window_Loaded already constructed. Closing is deferred once so
 * the thread master can stop its threads before the application shuts down.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using DalveTra.Core.TypeHelper;
using DalveTra.CoSoG2.TEC;

namespace DalveTra.CoSoG2.CoSo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// These public window fields are assigned in Window_Loaded rather than in the constructor,
        /// so they stay null until the window has loaded.
        /// </summary>
        public TEC.ApplicationSettingsWindow ApplicationSettingsWindow;
        public TEC.TecTemperatureControllerWindow SubWindowTecTemperatureController1;
        public TEC.TecTemperatureControllerWindow SubWindowTecTemperatureController2;
		public TEC.TecTemperatureControllerWindow SubWindowTecTemperatureController3;
		public TEC.TecTemperatureControllerWindow SubWindowTecTemperatureController4;
		public TEC.TecHrInputWindow SubWindowTecHrInput1;
		public TEC.TecHrInputWindow SubWindowTecHrInput2;
		public TEC.TecLrInputWindow SubWindowTecLrInput1;
		public TEC.TecLrInputWindow SubWindowTecLrInput2;
		public TEC.TecLrInputWindow SubWindowTecLrInput3;
		public TEC.TecLrInputWindow SubWindowTecLrInput4;
		/// <summary>
		/// Holds the mode last picked in the operating-mode drop-down. UpdateViewType lays out the
		/// channels from it, and the warning timer reads it for the unipolar notice.
		/// </summary>
		public TEC.OperatingModeEnum SelectedOperatingMode;
        /// <summary>
        /// These two arrays hold the per-channel thermal model and output-stage input reported by
        /// the four temperature controller windows, indexed by channel number. Slot 0 stays unused,
        /// and each slot holds the enum's zero value until ControlModeChangedEvent writes it. A
        /// channel number of 5 or more throws IndexOutOfRangeException.
        /// </summary>
        readonly ThermalModelEnum[] selectedThermalModel = new ThermalModelEnum[5];
        readonly OutputStageInputSelectionEnum[] selectedOutputStageInput = new OutputStageInputSelectionEnum[5];
		/// <summary>
		/// This timer coalesces layout updates. Each restart pushes the next Tick 100 ms out, and
		/// the Tick handler stops the timer, so it fires once per burst of changes.
		/// </summary>
		readonly DispatcherTimer updateVisibilityDispatcherTimer = new();
        /// <summary>
        /// Ticks once per second from the end of Window_Loaded onward, rebuilding the warning text
        /// and blinking the warning button.
        /// </summary>
        readonly DispatcherTimer warningButtonDispatcherTimer = new();

		/// <summary>
		/// Window_Closing asks this object to cancel all threads and to schedule the application
		/// shutdown.
		/// </summary>
		Core.Threading.ThreadMaster threadMaster = new("Default Thread Master");

        AboutWindow _aboutWindow;
        BasicWindows.ConnectionCriteriaWindow _connectionWindow;
        TEC.TecGraphWindow _tecGraphWindow;
        TEC.TecRealTimeGraphWindow _tecRealTimeGraphWindow;
        TEC.SystemWindow _systemWindow;
        TEC.CommunicationWindow _communicationWindow;
        BasicWindows.FirmwareUpdaterHexWindow _firmwareUpdaterWindow;
        BasicWindows.TraceWindow _traceWindow;
        BasicWindows.ComStatWindow _comStatWindow;
        BasicWindows.LogWindow _logWindow;
        TEC.AdvancedSettingsWindow _advancedSettingsWindow;
        TEC.IoWindow _subWindowIo;
        TEC.MeSettingsWindow _meSettingsWindow;
        TEC.LicenseWindow _licenseWindow;
        TEC.ExtraFunctionsWindow _extraFunctionsWindow;
        TEC.TecFanWindow _subWindowTecFanControl1;
        TEC.TecFanWindow _subWindowTecFanControl2;
        TEC.TecDisplayWindow _subWindowTecDisplay;
        TEC.TecLookupTableWindow _subWindowTecLookupTable;
		/// <summary>
		/// Filled in Window_Loaded with null in slot 0, so a channel number 1 to 4 indexes the
		/// popup directly. UpdateViewType and SetPositonSourceSelectionElements rely on that
		/// layout.
		/// </summary>
		TEC.TecChannelConfigPopup[] _subWindowTecChannelConfigPopups;
		TEC.FanChannelConfigPopup _subWindowFanChannelConfigPopup1;
		TEC.FanChannelConfigPopup _subWindowFanChannelConfigPopup2;
		InterfaceManager.Connector _interfaceConnector;
		ComControls.Registration _coSoG2ComControlsRegistration;
		/// <summary>
		/// These arrays share the popup array's slot layout, letting
		/// SetPositonSourceSelectionElements move all widgets of one channel with a single index.
		/// Channel 0 would hand null to Canvas.SetTop, which throws ArgumentNullException.
		/// </summary>
		ComControls.BasicPar.Option.DropDownOption[] dropDownObjectSources;
		ComControls.BasicPar.TrapezoidButton[] btnChannelConfigs;
		Polygon[] polyConfigs;
		Line[] lineConfigs;
		ComControls.BasicPar.Option.DropDownOption[] dropDownSinkSources;

		/// <summary>
		/// This is the text shown by btnWarning_Click. WarningButtonDispatcherTimer_Tick rebuilds
		/// it from scratch every second, so a click shows the state from the last tick.
		/// </summary>
		string warningButtonMessageTest;
        public MainWindow()
        {
            InitializeComponent();
			WpfCore.WindowPlace.WindowPositionHandler.Instance.WindowPlace.Register(this);
            // A class handler fires for every TextBox in the application, including those inside
            // the sub windows, not only for the boxes on this window.
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(OnGotKeyboardFocus));
        }

        /// <summary>
        /// Hides the other three TEC popups and both fan popups before showing popup 1, leaving
        /// only that popup open. Unlike btnChannelConfig1_Click it always shows and never toggles,
        /// and it requires Window_Loaded to have filled the popup array.
        /// </summary>
        public void ShowTecChannelConfigPopup1()
        {
			_subWindowTecChannelConfigPopups[2].Hide();
			_subWindowTecChannelConfigPopups[3].Hide();
			_subWindowTecChannelConfigPopups[4].Hide();
			_subWindowFanChannelConfigPopup1.Hide();
			_subWindowFanChannelConfigPopup2.Hide();
			_subWindowTecChannelConfigPopups[1].Show();
        }

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			_traceWindow = new();
			Core.Diagnostics.TraceLog.Verbose("Window_Loaded");

			// The Tick handler is subscribed before any change source is wired below, so restarts
			// raised during setup already lead to UpdateViewType.
			updateVisibilityDispatcherTimer.Tick += UpdateVisibilityDispatcherTimer_Tick;

			// The connector receives two accepted firmware version ranges from GlobalSettings: one
			// for normal operation and one for the firmware updater.
			_interfaceConnector = new()
			{
				FirmwareVersionMin = GlobalSettings.FirmwareVersionMin,
				FirmwareVersionMax = GlobalSettings.FirmwareVersionMax,
				FirmwareVersionFwUpdaterMin = GlobalSettings.FirmwareVersionFwUpdaterMin,
				FirmwareVersionFwUpdaterMax = GlobalSettings.FirmwareVersionFwUpdaterMax
			};

			_interfaceConnector.LiveConnectionCriteria.Ftdi.Use = true;
			_interfaceConnector.LiveConnectionCriteria.Ftdi.TryConnecting = true;
			// The import and export calls below use the same identification string.
			_interfaceConnector.LiveConnectionCriteria.General.DeviceIdentification = GlobalSettings.IdentificationString;
			_interfaceConnector.LiveConnectionCriteria.General.BranchId = GlobalSettings.BranchId;

			// The check delegate is attached before StartConnecting, so it is in place from the
			// first connection attempt onward.
			_interfaceConnector.AreParameterLoadedCheck += ComControls.DirectAccess.AreBasicParComsInitialized;
			// Connecting starts while most windows below do not exist yet. Several of them are
			// later handed this connector's QuerySet.
			_interfaceConnector.StartConnecting();

            _aboutWindow = new AboutWindow();
            _connectionWindow = new BasicWindows.ConnectionCriteriaWindow();
            _systemWindow = new TEC.SystemWindow();
			_meSettingsWindow = new TEC.MeSettingsWindow(_interfaceConnector.QuerySet);
            _licenseWindow = new TEC.LicenseWindow();
			_extraFunctionsWindow = new TEC.ExtraFunctionsWindow();

            SubWindowTecHrInput1 = new TEC.TecHrInputWindow(1);
            SubWindowTecHrInput2 = new TEC.TecHrInputWindow(2);
            
            SubWindowTecLrInput1 = new TEC.TecLrInputWindow(1);
			SubWindowTecLrInput2 = new TEC.TecLrInputWindow(2);
			SubWindowTecLrInput3 = new TEC.TecLrInputWindow(3);
			SubWindowTecLrInput4 = new TEC.TecLrInputWindow(4);

			SubWindowTecTemperatureController1 = new TEC.TecTemperatureControllerWindow(1);
			SubWindowTecTemperatureController2 = new TEC.TecTemperatureControllerWindow(2);
			SubWindowTecTemperatureController3 = new TEC.TecTemperatureControllerWindow(3);
			SubWindowTecTemperatureController4 = new TEC.TecTemperatureControllerWindow(4);

			_subWindowTecFanControl1 = new TEC.TecFanWindow(1);
			_subWindowTecFanControl2 = new TEC.TecFanWindow(2);
            
            _subWindowTecDisplay = new TEC.TecDisplayWindow();
			_subWindowIo = new TEC.IoWindow();

			_subWindowTecLookupTable = new TEC.TecLookupTableWindow(_interfaceConnector.QuerySet);

			SubWindowTecTemperatureController1.InitializeCh2Controls();

			// The popups are added to canvasMain further down. Their vertical position is then set
			// per operating mode by SetPositonSourceSelectionElements.
			_subWindowTecChannelConfigPopups = new TEC.TecChannelConfigPopup[]
			{
				null, //0 is not used
				new TEC.TecChannelConfigPopup(1,150),
				new TEC.TecChannelConfigPopup(2,306),
				new TEC.TecChannelConfigPopup(3,276),
				new TEC.TecChannelConfigPopup(4,339)
			};

			// The fan popups are not part of the channel arrays, so UpdateViewType never moves or
			// hides them.
			_subWindowFanChannelConfigPopup1 = new TEC.FanChannelConfigPopup(1,623);
			_subWindowFanChannelConfigPopup2 = new TEC.FanChannelConfigPopup(2,683);

			// This and the following arrays mirror the popup array. Entry n holds the control for
			// channel n, and slot 0 is null.
			dropDownObjectSources = new[]
			{
				null, //0 is not used
				dropDownObjectSource1,
				dropDownObjectSource2,
				dropDownObjectSource3,
				dropDownObjectSource4
			};

			btnChannelConfigs = new[]
			{
				null, //0 is not used
				btnChannelConfig1,
				btnChannelConfig2,
				btnChannelConfig3,
				btnChannelConfig4
			};

			polyConfigs = new[]
			{
				null, //0 is not used
				polyConfig1,
				polyConfig2,
				polyConfig3,
				polyConfig4
			};

			lineConfigs = new[]
			{
				null, //0 is not used
				lineConfig1,
				lineConfig2,
				lineConfig3,
				lineConfig4
			};

			dropDownSinkSources = new[]
			{
				null, //0 is not used
				dropDownSinkSource1,
				dropDownSinkSource2,
				dropDownSinkSource3,
				dropDownSinkSource4
			};

			// The popups become children of canvasMain, so Canvas.SetTop positions them in the
			// same coordinate space as the channel widgets.
			canvasMain.Children.Add(_subWindowTecChannelConfigPopups[1]);
			canvasMain.Children.Add(_subWindowTecChannelConfigPopups[2]);
			canvasMain.Children.Add(_subWindowTecChannelConfigPopups[3]);
			canvasMain.Children.Add(_subWindowTecChannelConfigPopups[4]);
			canvasMain.Children.Add(_subWindowFanChannelConfigPopup1);
			canvasMain.Children.Add(_subWindowFanChannelConfigPopup2);

            // Only fan popup 2 is watched, because its VisibilityMode alone decides the height of
            // canvasMain.
            _subWindowFanChannelConfigPopup2.PropertyChanged += SubWindowFanChannelConfigPopup2_PropertyChanged;

			// Index 0 is set before the handlers below are attached, so setting it does not invoke
			// them.
			dropDownOperatingMode.Combo1.SelectedIndex = 0;
			// Three listeners share the operating-mode drop-down. The output overview and
			// controller 1 react to the combo's SelectionChanged, while this window reacts to the
			// selected number.
			dropDownOperatingMode.Combo1.SelectionChanged += outputOverview.OperatingMode_SelectionChanged;
		    dropDownOperatingMode.Combo1.SelectionChanged += SubWindowTecTemperatureController1.OperatingMode_SelectionChanged;
			dropDownOperatingMode.UserSelectedNumber.PropObservableChanged += OperatingModeSelectionChanged;

			// All four controllers report to the same handler, which files each report under its
			// channel number.
			SubWindowTecTemperatureController1.ControlModeChanged += ControlModeChangedEvent;
			SubWindowTecTemperatureController2.ControlModeChanged += ControlModeChangedEvent;
			SubWindowTecTemperatureController3.ControlModeChanged += ControlModeChangedEvent;
			SubWindowTecTemperatureController4.ControlModeChanged += ControlModeChangedEvent;

			GlobalSettings.HwInfos.HwInfoChanged += HwInfos_HwInfoChanged;

			// A null value leaves the option list unchanged. Text that is not a boolean makes
			// bool.Parse throw FormatException, and only a true value, in any letter case, adds
			// option number 5.
			var addParallelUnipolarDouble = Core.StartupHelper.StartupArgumentHandler.Arguments.FirstOrDefault(p => p.GroupName == "GeneralOperatingMode" && p.KeyValue.Key == "AddParallelUnipolarDouble").KeyValue.Value;
			if (addParallelUnipolarDouble != null && bool.Parse(addParallelUnipolarDouble))
			{
				dropDownOperatingMode.OptionItems.Add(new ComControls.BasicPar.Option.OptionItem { Number = 5, Option = "Parallel Unipolar Double" });
			}

			_tecGraphWindow = new TEC.TecGraphWindow();
			_communicationWindow = new TEC.CommunicationWindow();

			_firmwareUpdaterWindow = new(_interfaceConnector.QuerySet);

			_firmwareUpdaterWindow.HexFileSearchPathList.Add(@"D:\Development\Software\STM32\CubeIDE_Workspace\8065-TEC-1122_STM32\Bootimage");
			_firmwareUpdaterWindow.HexFileSearchPathList.Add("..\\");
			_firmwareUpdaterWindow.HexFileSearchPathList.Add(@"..\Additionals");
			_firmwareUpdaterWindow.HexFileSearchFilters.Add($"_DoNotPublish");
			_firmwareUpdaterWindow.Initialize();
			_logWindow = new BasicWindows.LogWindow();
			_advancedSettingsWindow = new TEC.AdvancedSettingsWindow();
			ApplicationSettingsWindow = new TEC.ApplicationSettingsWindow(_interfaceConnector.QuerySet);
            _comStatWindow = new BasicWindows.ComStatWindow(_interfaceConnector.QuerySet);
			_tecRealTimeGraphWindow = new();

            // Every window this handler creates is constructed before this call. A window created
            // after this line would only be constructed after the collection has run.
            _interfaceConnector.CollectAllWindowElements();
            // This registration object is the one the menu and TCP import and export handlers use.
            _coSoG2ComControlsRegistration = new(_interfaceConnector.QuerySet);

			Title += Core.VersionControl.VersionHelper.GetTitleExtension();

			ComControls.DirectAccess.Initialize();
			ComControls.LogHandler.Initialize();

            ApplicationSettingsWindow.Initialize();
            _logWindow.Initialize();
			_tecGraphWindow.Initialize();

			GlobalSettings.HwInfos.QuerySet = _interfaceConnector.QuerySet;
			// HwInfoChanged was subscribed earlier in this handler, so changes raised during
			// Initialize already reach HwInfos_HwInfoChanged.
			GlobalSettings.HwInfos.Initialize();

            // The TCP command handler gets the updater window and the connector's live criteria.
            // It forwards import, export and RDP commands to the handlers assigned below and is
            // initialized only after all of them are set.
            var seSoTCPCommandHandler = new SeSoTCP.SeSoTCPCommandHandler
            {
                FirmwareUpdaterWindow = _firmwareUpdaterWindow
            };
            seSoTCPCommandHandler.OnImportConfigCommand += SeSoTCPCommandHandler_OnImportConfigCommand;
			seSoTCPCommandHandler.OnExportConfigCommand += SeSoTCPCommandHandler_OnExportConfigCommand;
			seSoTCPCommandHandler.OnProcessJtagRdpCommand += new SeSoTCP.STM32Tool.RdpLevelHelper(_interfaceConnector.QuerySet).ProcessCommand;
			seSoTCPCommandHandler.LiveConnectionCriteria = _interfaceConnector.LiveConnectionCriteria;
			seSoTCPCommandHandler.Initialize();

			// The timer starts last, so its first tick runs after _licenseWindow exists and
			// DirectAccess has been initialized.
			warningButtonDispatcherTimer.Tick += WarningButtonDispatcherTimer_Tick;
			warningButtonDispatcherTimer.Interval = TimeSpan.FromSeconds(1);
			warningButtonDispatcherTimer.Start();
		}

        /// <summary>
        /// Reacts only to VisibilityMode changes. Visible sets canvasMain to 850, and any other
        /// value sets it to 780, so the canvas is taller exactly while fan popup 2 is shown.
        /// </summary>
        private void SubWindowFanChannelConfigPopup2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VisibilityMode")
            {
                if (_subWindowFanChannelConfigPopup2.VisibilityMode == Visibility.Visible)
                {
					canvasMain.Height = 850;
                }
                else
                {
					canvasMain.Height = 780;
                }
            }
        }

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// On the first close request, the close is cancelled, all threads are cancelled, and a
			// shutdown is scheduled after a 5000 timeout. Once the thread master reports that
			// termination was requested, a later close request is not cancelled and proceeds.
			if (!threadMaster.IsTerminationRequested)
			{
				threadMaster.CancelAllThreads();
				threadMaster.StartTerminateApplicationAfterTimeout(5000, () =>
				{
					// The timeout callback posts Shutdown through the dispatcher so it runs on the
					// UI thread.
					Dispatcher.BeginInvoke(() =>
					{
						Application.Current.Shutdown();
					});
				});
				// Cancelling keeps the window open until the scheduled shutdown runs.
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Uses the same settings as the menu import, except that IgnoreMissingImportParameters is
		/// true. There is no catch here, so exceptions propagate to the TCP command handler.
		/// </summary>
		private void SeSoTCPCommandHandler_OnImportConfigCommand(object? sender, string path)
		{
			_coSoG2ComControlsRegistration.ImportConfig(new()
			{
				Path = path,
				IdentificationString = GlobalSettings.IdentificationString,
				ConfigurationSoftwareVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version,
				IgnoreMissingImportParameters = true
			});
		}

		/// <summary>
		/// Uses the same export settings as the menu export, without a catch, so failures propagate
		/// to the caller.
		/// </summary>
		private void SeSoTCPCommandHandler_OnExportConfigCommand(object? sender, string path)
		{
			_coSoG2ComControlsRegistration.ExportConfig(new()
			{
				Path = path,
				IdentificationString = GlobalSettings.IdentificationString,
				ConfigurationSoftwareVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version
			});
		}

		private void menuItemWriteConfig_Click(object sender, RoutedEventArgs e)
		{
			ComControls.BasicPar.BasicParBase.WriteConfigTrigger();
		}

		private void menuItemReadConfig_Click(object sender, RoutedEventArgs e)
		{
			ComControls.BasicPar.ComInterface.TriggerReadConfig();
		}

		private void menuItemReset_Click(object sender, RoutedEventArgs e)
		{
			// The reset command is sent only while the QuerySet reports ready. A
			// ComCommandException is only logged as a warning, and other exceptions propagate.
			// When nothing throws, SetIsReady(false) runs whether or not the device was reached.
			MeCom.Core.MeComBasicCmd basicCmd = new(_interfaceConnector.QuerySet);
			if (_interfaceConnector.QuerySet.IsReady)
			{
				try
				{
					basicCmd.ResetDevice();
				}
				catch (MeCom.Core.ComCommandException ex)
				{
					Core.Diagnostics.TraceLog.Warn("Exception: {0}", ex.Message);
				}
			}
			_interfaceConnector.QuerySet.SetIsReady(false);
		}

		private void menuItemExportConfig_Click(object sender, RoutedEventArgs e)
		{
			// The default file name starts with a timestamp whose time part uses dashes, because
			// colons are not allowed in Windows file names. The device type description and serial
			// number from HwInfos follow.
			Microsoft.Win32.SaveFileDialog saveFileDialog = new()
			{
				Filter = "XML documents (.xml)|*.xml",
				FileName = $"{DateTime.Now.ToString("yyyy-MM-ddTHH-mm-ss")}_{GlobalSettings.HwInfos.DeviceType.GetDescription()}_SN{GlobalSettings.HwInfos.SerialNumber}_ConfigFile.xml"
			};

			if (saveFileDialog.ShowDialog() == true)
			{
				try
				{
					_coSoG2ComControlsRegistration.ExportConfig(new()
					{
						Path = saveFileDialog.FileName,
						IdentificationString = GlobalSettings.IdentificationString,
						ConfigurationSoftwareVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version
					});
				}
				catch (Exception ex)
				{
					// Any export failure is shown to the user with the main window's title and is
					// not rethrown.
					MessageBox.Show(ex.Message, Application.Current.MainWindow.Title);
				}
			}
		}

		private void menuItemImportConfig_Click(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.OpenFileDialog openFileDialog = new()
			{
				Filter = "XML documents (.xml)|*.xml"
			};

			if (openFileDialog.ShowDialog() == true)
			{
				try
				{
					_coSoG2ComControlsRegistration.ImportConfig(new()
					{
						Path = openFileDialog.FileName,
						IdentificationString = GlobalSettings.IdentificationString,
						ConfigurationSoftwareVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version
					});
				}
				catch (Exception ex)
				{
					// Import failures are reported the same way as export failures and are not
					// rethrown.
					MessageBox.Show(ex.Message, Application.Current.MainWindow.Title);
				}
			}
		}

		private void menuItemShowTraceWindow_Click(object sender, RoutedEventArgs e)
		{
			_traceWindow.ShowAndFocus();
		}

		private void menuItemShowSystemWindow_Click(object sender, RoutedEventArgs e)
		{
			_systemWindow.ShowAndFocus();
		}

		private void menuItemShowIoWindow_Click(object sender, RoutedEventArgs e)
		{
			_subWindowIo.ShowAndFocus();
		}

        private void menuItemShowCommunicationWindow_Click(object sender, RoutedEventArgs e)
		{
			_communicationWindow.ShowAndFocus();
		}

		private void menuItemShowTecGraphWindow_Click(object sender, RoutedEventArgs e)
		{
			_tecGraphWindow.ShowAndFocus();
		}

		private void menuItemShowTecRealTimeGraphWindow_Click(object sender, RoutedEventArgs e)
		{
			_tecRealTimeGraphWindow.ShowAndFocus();
		}

		/// <summary>
		/// Does the same as menuItemShowDisplay_Click; both open the one display window instance.
		/// The lookup-table and log menu handlers below are paired in the same way.
		/// </summary>
		private void menuItemShowDisplayWindow_Click(object sender, RoutedEventArgs e)
        {
            _subWindowTecDisplay.ShowAndFocus();
        }

		private void menuItemShowLookupTableWindow_Click(object sender, RoutedEventArgs e)
        {
            _subWindowTecLookupTable.ShowAndFocus();
        }

		private void menuItemShowTempCtrl1Window_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecTemperatureController1.ShowAndFocus();
		}

		private void menuItemShowTempCtrl2Window_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecTemperatureController2.ShowAndFocus();
		}

		private void menuItemShowTempCtrl3Window_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecTemperatureController3.ShowAndFocus();
		}

		private void menuItemShowTempCtrl4Window_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecTemperatureController4.ShowAndFocus();
		}

		/// <summary>
		/// Each temperature controller window owns its own auto-tuning window, reached through
		/// SubWindowAutoTuning.
		/// </summary>
		private void menuItemShowTempCtrl1AutoTuningWindow_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecTemperatureController1.SubWindowAutoTuning.ShowAndFocus();
		}

		private void menuItemShowTempCtrl2AutoTuningWindow_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecTemperatureController2.SubWindowAutoTuning.ShowAndFocus();
		}

		private void menuItemShowTempCtrl3AutoTuningWindow_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecTemperatureController3.SubWindowAutoTuning.ShowAndFocus();
		}

		private void menuItemShowTempCtrl4AutoTuningWindow_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecTemperatureController4.SubWindowAutoTuning.ShowAndFocus();
		}

		private void menuItemShowHr1Window_Click(object sender, RoutedEventArgs e)
		{
            SubWindowTecHrInput1.ShowAndFocus();
		}

		private void menuItemShowHr2Window_Click(object sender, RoutedEventArgs e)
		{
            SubWindowTecHrInput2.ShowAndFocus();
		}

		private void menuItemShowLr1Window_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecLrInput1.ShowAndFocus();
		}

		private void menuItemShowLr2Window_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecLrInput2.ShowAndFocus();
		}
		private void menuItemShowLr3Window_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecLrInput3.ShowAndFocus();
		}

		private void menuItemShowLr4Window_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecLrInput4.ShowAndFocus();
		}

		private void menuItemShowFanCtrl1Window_Click(object sender, RoutedEventArgs e)
		{
            _subWindowTecFanControl1.ShowAndFocus();
		}

		private void menuItemShowFanCtrl2Window_Click(object sender, RoutedEventArgs e)
		{
            _subWindowTecFanControl2.ShowAndFocus();
		}

		private void menuItemShowComStatWindow_Click(object sender, RoutedEventArgs e)
		{
			_comStatWindow.ShowAndFocus();
		}

		private void menuItemConnectionCriteriaWindow_Click(object sender, RoutedEventArgs e)
		{
			_connectionWindow.ShowAndFocus();
		}

		private void menuItemShowApplicationSettingsWindow_Click(object sender, RoutedEventArgs e)
        {
			ApplicationSettingsWindow.ShowAndFocus();
        }

		private void menuItemLogin_Click(object sender, RoutedEventArgs e)
		{
			BasicWindows.LoginQueryWindow loginWindow = new()
			{
				Owner = this,
				Instruction = "Please enter your password and click OK."
			};

			// The ME settings window opens only when the entered text equals the fixed string
			// below. Any other text shows an error, and cancelling the dialog does nothing.
			if (loginWindow.ShowDialog() == true)
			{
				if (loginWindow.ResultText == "hwcfg")
				{
					_meSettingsWindow.ShowAndFocus();
				}
				else
				{
					MessageBox.Show("Wrong Password!", Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		private void menuItemFirmwareUpdate_Click(object sender, RoutedEventArgs e)
		{
			_firmwareUpdaterWindow.ShowAndFocus();
		}

		private void menuItemShowLogWindow_Click(object sender, RoutedEventArgs e)
        {
			_logWindow.ShowAndFocus();
        }
		private void menuItemShowAdvancedSettingsWindow_Click(object sender, RoutedEventArgs e)
        {
			_advancedSettingsWindow.ShowAndFocus();
        }
        private void menuItemShowAboutWindow_Click(object sender, RoutedEventArgs e)
        {
            _aboutWindow.ShowAndFocus();
        }

        private void menuItemShowDisplay_Click(object sender, RoutedEventArgs e)
        {
            _subWindowTecDisplay.ShowAndFocus();
        }

		private void menuItemShowLookupTable_Click(object sender, RoutedEventArgs e)
        {
            _subWindowTecLookupTable.ShowAndFocus();
        }

        private void menuItemShowLog_Click(object sender, RoutedEventArgs e)
        {
            _logWindow.ShowAndFocus();
        }

		/// <summary>
		/// The buttons open the same input window instances as the matching menu items.
		/// UpdateViewType enables only those HR2 and LR2 to LR4 buttons whose channels the hardware
		/// reports.
		/// </summary>
		private void btnHrInput1_Click(object sender, RoutedEventArgs e)
		{
            SubWindowTecHrInput1.ShowAndFocus();
		}

		private void btnHrInput2_Click(object sender, RoutedEventArgs e)
		{
            SubWindowTecHrInput2.ShowAndFocus();
		}

		private void btnLrInput1_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecLrInput1.ShowAndFocus();
		}

		private void btnLrInput2_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecLrInput2.ShowAndFocus();
		}

		private void btnLrInput3_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecLrInput3.ShowAndFocus();
		}

		private void btnLrInput4_Click(object sender, RoutedEventArgs e)
		{
			SubWindowTecLrInput4.ShowAndFocus();
		}

		private void btnFanCtrl1_Click(object sender, RoutedEventArgs e)
		{
			_subWindowTecFanControl1.ShowAndFocus();
		}

		private void btnFanCtrl2_Click(object sender, RoutedEventArgs e)
		{
			_subWindowTecFanControl2.ShowAndFocus();
		}

		private void btnIo_Click(object sender, RoutedEventArgs e)
		{
			_subWindowIo.ShowAndFocus();
		}

		private void extraFunctionWindow_Click(object sender, RoutedEventArgs e)
		{
			_extraFunctionsWindow.ShowAndFocus();
		}

		private void licenseWindow_Click(object sender, RoutedEventArgs e)
		{
			_licenseWindow.ShowAndFocus();
		}

		/// <summary>
		/// Each channel-config button hides every other TEC and fan popup and then toggles its own.
		/// At most one popup is open after a click, and a second click on the same button closes
		/// it.
		/// </summary>
		private void btnChannelConfig1_Click(object sender, RoutedEventArgs e)
		{
			_subWindowTecChannelConfigPopups[2].Hide();
			_subWindowTecChannelConfigPopups[3].Hide();
			_subWindowTecChannelConfigPopups[4].Hide();
			_subWindowFanChannelConfigPopup1.Hide();
			_subWindowFanChannelConfigPopup2.Hide();
			_subWindowTecChannelConfigPopups[1].Toggle();
		}

		private void btnChannelConfig2_Click(object sender, RoutedEventArgs e)
		{
			_subWindowTecChannelConfigPopups[1].Hide();
			_subWindowTecChannelConfigPopups[3].Hide();
			_subWindowTecChannelConfigPopups[4].Hide();
			_subWindowFanChannelConfigPopup1.Hide();
			_subWindowFanChannelConfigPopup2.Hide();
			_subWindowTecChannelConfigPopups[2].Toggle();
		}

		private void btnChannelConfig3_Click(object sender, RoutedEventArgs e)
		{
			_subWindowTecChannelConfigPopups[1].Hide();
			_subWindowTecChannelConfigPopups[2].Hide();
			_subWindowTecChannelConfigPopups[4].Hide();
			_subWindowFanChannelConfigPopup1.Hide();
			_subWindowFanChannelConfigPopup2.Hide();
			_subWindowTecChannelConfigPopups[3].Toggle();
		}

		private void btnChannelConfig4_Click(object sender, RoutedEventArgs e)
		{
			_subWindowTecChannelConfigPopups[1].Hide();
			_subWindowTecChannelConfigPopups[2].Hide();
			_subWindowTecChannelConfigPopups[3].Hide();
			_subWindowFanChannelConfigPopup1.Hide();
			_subWindowFanChannelConfigPopup2.Hide();
			_subWindowTecChannelConfigPopups[4].Toggle();
		}

		/// <summary>
		/// Buttons 5 and 6 drive the two fan popups, following the same hide-others-then-toggle
		/// rule. They are not in btnChannelConfigs, so UpdateViewType never moves them.
		/// </summary>
		private void btnChannelConfig5_Click(object sender, RoutedEventArgs e)
		{
			_subWindowTecChannelConfigPopups[1].Hide();
			_subWindowTecChannelConfigPopups[2].Hide();
			_subWindowTecChannelConfigPopups[3].Hide();
			_subWindowTecChannelConfigPopups[4].Hide();
			_subWindowFanChannelConfigPopup2.Hide();
			_subWindowFanChannelConfigPopup1.Toggle();
		}

		private void btnChannelConfig6_Click(object sender, RoutedEventArgs e)
		{
			_subWindowTecChannelConfigPopups[1].Hide();
			_subWindowTecChannelConfigPopups[2].Hide();
			_subWindowTecChannelConfigPopups[3].Hide();
			_subWindowTecChannelConfigPopups[4].Hide();
			_subWindowFanChannelConfigPopup1.Hide();
			_subWindowFanChannelConfigPopup2.Toggle();
		}

        void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var tb = sender as TextBox;

            // Selects all text only when focus arrived while Tab is held and the box is editable.
            // Tabbing in selects the contents, while a mouse click keeps the caret where it
            // landed.
            if (tb is not null &&
                !tb.IsReadOnly &&
                e.KeyboardDevice.IsKeyDown(Key.Tab)
                )
            {
                tb.SelectAll();
            }
        }

		private void menuItemImportIniConfig_Click(object sender, RoutedEventArgs e)
		{
			Microsoft.Win32.OpenFileDialog openFileDialog = new()
			{
				Filter = "INI documents (.ini)|*.ini"
			};

			if (openFileDialog.ShowDialog() == true)
			{
				// The whole dialog object is passed on. There is no catch here, so import errors
				// propagate.
				TEC.IniImport.RunIniImport(openFileDialog);
			}
		}

		private void menuItemShowTutorials_Click(object sender, RoutedEventArgs e)
		{
			TEC.TutorialOverview.Start();
		}

		/// <summary>
		/// Stopping before starting resets the countdown. For example, three restarts 40 ms apart
		/// give one Tick about 100 ms after the last, roughly 180 ms after the first.
		/// </summary>
		private void UpdateVisibilityDispatcherTimerRestart()
		{
			updateVisibilityDispatcherTimer.Stop();
			updateVisibilityDispatcherTimer.Interval = TimeSpan.FromMilliseconds(100);
			updateVisibilityDispatcherTimer.Start();
		}

		//Executed by low-level SE SW Layer
		void HwInfos_HwInfoChanged(MeCom.TEC.HwInfoProvider.HwInfo info)
		{
			// DispatcherTimer is bound to the UI thread's dispatcher, so the restart is posted
			// there instead of being run directly on the calling thread.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
			{
				UpdateVisibilityDispatcherTimerRestart();
			}));

			// The string is the device type description followed by _SN and the serial number;
			// serial 1234 ends in _SN1234.
			_logWindow.GenericDeviceInfoString = $"{info.DeviceType.GetDescription()}_SN{info.SerialNumber}";
		}

		private void OperatingModeSelectionChanged(object sender, Core.PropHelper.PropObservableEventArgs<int?> e)
		{
			// The drop-down number is cast straight to OperatingModeEnum, so option numbers must
			// equal the enum values. A null NewValue makes .Value throw InvalidOperationException.
			SelectedOperatingMode = (OperatingModeEnum)e.NewValue.Value;

			UpdateVisibilityDispatcherTimerRestart();
		}

		private void ControlModeChangedEvent(byte channelNr, ThermalModelEnum thermalModel, OutputStageInputSelectionEnum outputStageInputSelection)
		{
            // Both arrays are written before the restart, so the pending UpdateViewType sees the
            // new values.
            selectedThermalModel[channelNr] = thermalModel;
            selectedOutputStageInput[channelNr] = outputStageInputSelection;

			UpdateVisibilityDispatcherTimerRestart();

			// The output overview adjusts at once, while this window's layout waits for the
			// debounced Tick.
			outputOverview.AdjustGuiOnThermalModelChanged(channelNr, thermalModel, outputStageInputSelection);
        }

		private void UpdateVisibilityDispatcherTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the timer fire once; without it, UpdateViewType would rerun
			// every 100 ms.
			updateVisibilityDispatcherTimer.Stop();
			UpdateViewType();
		}

		/// <summary>
		/// Works in two passes. It first collapses every optional channel element, then the case
		/// for SelectedOperatingMode shows only what that mode uses, so widgets from a previous
		/// mode never linger. A mode with no case falls to default and leaves everything collapsed.
		/// </summary>
		private void UpdateViewType()
		{
			var hwInfo = GlobalSettings.HwInfos;

			// When HwInfos is null, the hardware-based enabling is skipped, and the mode cases
			// below treat the device as double bipolar.
			if (hwInfo is not null)
			{
				// Only HR channel 2 and LR channels 2 to 4 are checked, so the HR1 and LR1 buttons
				// are never disabled here.
				btnHrInput2.IsEnabled = hwInfo.HrLrMeas.HrChPresent[2];
				btnLrInput2.IsEnabled = hwInfo.HrLrMeas.LrChPresent[2];
				btnLrInput3.IsEnabled = hwInfo.HrLrMeas.LrChPresent[3];
				btnLrInput4.IsEnabled = hwInfo.HrLrMeas.LrChPresent[4];

				numberHr2.Visibility = hwInfo.HrLrMeas.HrChPresent[2] ? Visibility.Visible : Visibility.Collapsed;
				numberLr2.Visibility = hwInfo.HrLrMeas.LrChPresent[2] ? Visibility.Visible : Visibility.Collapsed;
				numberLr3.Visibility = hwInfo.HrLrMeas.LrChPresent[3] ? Visibility.Visible : Visibility.Collapsed;
				numberLr4.Visibility = hwInfo.HrLrMeas.LrChPresent[4] ? Visibility.Visible : Visibility.Collapsed;

				// List positions 1, 2 and 4 are selectable only on double-bipolar hardware. The
				// other items keep their selectability.
				dropDownOperatingMode.OptionItems[1].IsSelectable = hwInfo.IsDoubleBipolar;
				dropDownOperatingMode.OptionItems[2].IsSelectable = hwInfo.IsDoubleBipolar;
				dropDownOperatingMode.OptionItems[4].IsSelectable = hwInfo.IsDoubleBipolar;
			}

			// Channel 1's line, polygon and button are never changed by this method; only its two
			// drop-downs are collapsed and possibly re-shown.
			dropDownObjectSource1.Visibility = Visibility.Collapsed;
			dropDownSinkSource1.Visibility = Visibility.Collapsed;

			lineConfig2.Visibility = Visibility.Collapsed;
			dropDownObjectSource2.Visibility = Visibility.Collapsed;
			polyConfig2.Visibility = Visibility.Collapsed;
			dropDownSinkSource2.Visibility = Visibility.Collapsed;
			btnChannelConfig2.Visibility = Visibility.Collapsed;

			lineConfig3.Visibility = Visibility.Collapsed;
			polyConfig3.Visibility = Visibility.Collapsed;
			dropDownObjectSource3.Visibility = Visibility.Collapsed;
			dropDownSinkSource3.Visibility = Visibility.Collapsed;
			btnChannelConfig3.Visibility = Visibility.Collapsed;

			lineConfig4.Visibility = Visibility.Collapsed;
			polyConfig4.Visibility = Visibility.Collapsed;
			dropDownObjectSource4.Visibility = Visibility.Collapsed;
			dropDownSinkSource4.Visibility = Visibility.Collapsed;
			btnChannelConfig4.Visibility = Visibility.Collapsed;

			dropUnipolarLicenseStatus.Visibility = Visibility.Collapsed;

            switch (SelectedOperatingMode)
            {
                case (OperatingModeEnum.Bipolar):
					// Bipolar lays out two channels. Channel 1 starts at 127, which puts its
					// button at 142 and its sink drop-down at 157; channel 2 starts at 284.
					SetPositonSourceSelectionElements(1, 127);
					SetPositonSourceSelectionElements(2, 284);

					// Popups of channels this mode does not use are hidden, so one opened in a
					// previous mode does not stay open.
					_subWindowTecChannelConfigPopups[3].Hide();
					_subWindowTecChannelConfigPopups[4].Hide();

                    if (ShouldShowObjectDropDown(1))
                    {
						dropDownObjectSource1.Visibility = Visibility.Visible;
                    }

					if (ShouldShowSinkDropDown(1))
					{
						dropDownSinkSource1.Visibility = Visibility.Visible;
					}

					// Channel 2 appears only on double-bipolar hardware, or when no hardware info
					// exists.
					if (hwInfo is null || hwInfo.IsDoubleBipolar)
                    {
						lineConfig2.Visibility = Visibility.Visible;
						polyConfig2.Visibility = Visibility.Visible;
						btnChannelConfig2.Visibility = Visibility.Visible;

						if (ShouldShowObjectDropDown(2))
						{
							dropDownObjectSource2.Visibility = Visibility.Visible;
						}

						if (ShouldShowSinkDropDown(2))
						{
							dropDownSinkSource2.Visibility = Visibility.Visible;
						}
					}
					break;

                case (OperatingModeEnum.ParallelBipolarIndividual):
					// Both parallel bipolar modes use only channel 1, at 151 here and at 144
					// below, and hide popups 2 to 4.
					SetPositonSourceSelectionElements(1, 151);

					_subWindowTecChannelConfigPopups[2].Hide();
					_subWindowTecChannelConfigPopups[3].Hide();
					_subWindowTecChannelConfigPopups[4].Hide();

					if (ShouldShowObjectDropDown(1))
					{
						dropDownObjectSource1.Visibility = Visibility.Visible;
					}

					if (ShouldShowSinkDropDown(1))
					{
						dropDownSinkSource1.Visibility = Visibility.Visible;
					}
					break;
                    
                case (OperatingModeEnum.ParallelBipolarCommon):
					SetPositonSourceSelectionElements(1, 144);

					_subWindowTecChannelConfigPopups[2].Hide();
					_subWindowTecChannelConfigPopups[3].Hide();
					_subWindowTecChannelConfigPopups[4].Hide();

					if (ShouldShowObjectDropDown(1))
					{
						dropDownObjectSource1.Visibility = Visibility.Visible;
					}

					if (ShouldShowSinkDropDown(1))
					{
						dropDownSinkSource1.Visibility = Visibility.Visible;
					}
					break;

				case (OperatingModeEnum.Unipolar):
				case (OperatingModeEnum.ParallelUnipolarDouble):
					// Both unipolar modes use four channels 130 apart, starting at 110, 240, 370
					// and 500. Channels 1 and 2 always appear, while channels 3 and 4 appear only
					// on double-bipolar or unknown hardware. This case hides no popups.
					SetPositonSourceSelectionElements(1, 110);
					SetPositonSourceSelectionElements(2, 240);
					SetPositonSourceSelectionElements(3, 370);
					SetPositonSourceSelectionElements(4, 500);

					lineConfig2.Visibility = Visibility.Visible;
					polyConfig2.Visibility = Visibility.Visible;

					//Show based on object source selection
					if (ShouldShowObjectDropDown(1))
					{
						dropDownObjectSource1.Visibility = Visibility.Visible;
					}

					if (ShouldShowObjectDropDown(2))
					{
						dropDownObjectSource2.Visibility = Visibility.Visible;
					}

					//Show based on object source selection + operating mode
					if (ShouldShowSinkDropDown(1))
					{
						dropDownSinkSource1.Visibility = Visibility.Visible;
					}

					if (ShouldShowSinkDropDown(2))
					{
						dropDownSinkSource2.Visibility = Visibility.Visible;
					}

					//Only show, if operating mode wise possible at all.					
					if (hwInfo is null || hwInfo.IsDoubleBipolar)
					{
						lineConfig3.Visibility = Visibility.Visible;
						polyConfig3.Visibility = Visibility.Visible;
						lineConfig4.Visibility = Visibility.Visible;
						polyConfig4.Visibility = Visibility.Visible;
						btnChannelConfig3.Visibility = Visibility.Visible;
						btnChannelConfig4.Visibility = Visibility.Visible;

						if (ShouldShowObjectDropDown(3))
						{
							dropDownObjectSource3.Visibility = Visibility.Visible;
						}

						if (ShouldShowObjectDropDown(4))
						{
							dropDownObjectSource4.Visibility = Visibility.Visible;
						}

						//Only show, if operating mode wise possible at all.	
						if (ShouldShowSinkDropDown(3))
						{
							dropDownSinkSource3.Visibility = Visibility.Visible;
						}

						//Only show, if operating mode wise possible at all.	
						if (ShouldShowSinkDropDown(4))
						{
							dropDownSinkSource4.Visibility = Visibility.Visible;
						}
					}


					btnChannelConfig2.Visibility = Visibility.Visible;
					dropUnipolarLicenseStatus.Visibility = Visibility.Visible;
                    break;

                case (OperatingModeEnum.Mixed):
					// Mixed uses three channels, starting at 126, 269 and 399. It shows channels 2
					// and 3 regardless of hardware and hides popup 4.
					SetPositonSourceSelectionElements(1, 126);
					SetPositonSourceSelectionElements(2, 269);
					SetPositonSourceSelectionElements(3, 399);

					_subWindowTecChannelConfigPopups[4].Hide();

					lineConfig2.Visibility = Visibility.Visible;
					polyConfig2.Visibility = Visibility.Visible;
					lineConfig3.Visibility = Visibility.Visible;
					polyConfig3.Visibility = Visibility.Visible;

					btnChannelConfig2.Visibility = Visibility.Visible;
					btnChannelConfig3.Visibility = Visibility.Visible;

					dropUnipolarLicenseStatus.Visibility = Visibility.Visible;


					if (ShouldShowObjectDropDown(1))
					{
						dropDownObjectSource1.Visibility = Visibility.Visible;
					}

					if (ShouldShowObjectDropDown(2))
					{
						dropDownObjectSource2.Visibility = Visibility.Visible;
					}

					if (ShouldShowObjectDropDown(3))
					{
						dropDownObjectSource3.Visibility = Visibility.Visible;
					}


					if (ShouldShowSinkDropDown(1))
					{
						dropDownSinkSource1.Visibility = Visibility.Visible;
					}

					if (ShouldShowSinkDropDown(2))
					{
						dropDownSinkSource2.Visibility = Visibility.Visible;
					}

					if (ShouldShowSinkDropDown(3))
					{
						dropDownSinkSource3.Visibility = Visibility.Visible;
					}
					break;

                default:
                    break;
            }
		}

		/// <summary>
		/// Places one channel's widgets relative to basePos. With basePos 110, the object drop-down
		/// sits at 110, the button at 125, the polygon at 129, the popup at 132, the line at 135
		/// and the sink drop-down at 140. The channel must be 1 to 4.
		/// </summary>
		private void SetPositonSourceSelectionElements(int channel, int basePos)
		{
			Canvas.SetTop(dropDownObjectSources[channel], basePos);
			Canvas.SetTop(btnChannelConfigs[channel], basePos + 15);
			Canvas.SetTop(polyConfigs[channel], basePos + 19);
			Canvas.SetTop(_subWindowTecChannelConfigPopups[channel], basePos + 22);
			Canvas.SetTop(lineConfigs[channel], basePos + 25);
			Canvas.SetTop(dropDownSinkSources[channel], basePos + 30);
		}

		/// <summary>
		/// True only when the channel's output stage takes its input from the temperature
		/// controller. Before any control-mode report, the slot holds the enum's zero value.
		/// </summary>
		private bool ShouldShowObjectDropDown(int channel)
		{
			if (selectedOutputStageInput[channel] == OutputStageInputSelectionEnum.TemperatureController)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Requires the temperature-controller input and also one of the two Peltier thermal
		/// models; any other model hides the sink drop-down.
		/// </summary>
		private bool ShouldShowSinkDropDown (int channel)
		{
			if (selectedOutputStageInput[channel] == OutputStageInputSelectionEnum.TemperatureController)
			{
				if (selectedThermalModel[channel] == ThermalModelEnum.PeltierFullControl ||
					selectedThermalModel[channel] == ThermalModelEnum.PeltierHeatCoolOnly)
				{
					return true;
				}
			}

			return false;
		}

		private void WarningButtonDispatcherTimer_Tick(object? sender, EventArgs e)
		{
			bool showButton = false;
			// The message is rebuilt from empty on every tick, so features that stopped being
			// active disappear from it.
			warningButtonMessageTest = "";

            // The estimator and cascade lines each need two conditions: DirectAccess must return 1
            // for either of its two queries, and the matching license drop-down must read 1 or 2.
            if (ComControls.DirectAccess.GetValue(53100, 1) == 1 || ComControls.DirectAccess.GetValue(53100, 2) == 1)
            {
				if (_licenseWindow.DropEstimatorFeatureStatus.UserSelectedNumber.Value == 1 || _licenseWindow.DropEstimatorFeatureStatus.UserSelectedNumber.Value == 2)
				{
					warningButtonMessageTest += "You are using the Estimator Feature.";
					warningButtonMessageTest += Environment.NewLine;
					showButton = true;
				}
			}

            if (ComControls.DirectAccess.GetValue(53120, 1) == 1 || ComControls.DirectAccess.GetValue(53120, 2) == 1)
            {
				if (_licenseWindow.DropCascadeFeatureStatus.UserSelectedNumber.Value == 1 || _licenseWindow.DropCascadeFeatureStatus.UserSelectedNumber.Value == 2)
				{
					warningButtonMessageTest += "You are using the Cascade Feature.";
					warningButtonMessageTest += Environment.NewLine;
					showButton = true;
				}
			}

			// The unipolar line depends on the selected mode rather than on a device query, and
			// only Unipolar and Mixed count here.
			if (SelectedOperatingMode == OperatingModeEnum.Unipolar || SelectedOperatingMode == OperatingModeEnum.Mixed)
			{
				if (_licenseWindow.DropUnipolarFeatureStatus.UserSelectedNumber.Value == 1 || _licenseWindow.DropUnipolarFeatureStatus.UserSelectedNumber.Value == 2)
				{
					warningButtonMessageTest += "You are using the Unipolar Feature.";
                    warningButtonMessageTest += Environment.NewLine;
                    showButton = true;
                }
			}

            // The trial notice is always appended, but it is only seen when at least one feature
            // line set showButton.
            warningButtonMessageTest += Environment.NewLine;
			warningButtonMessageTest += "Please note that you currently have only a trial license. Once the trial period expires, this feature will no longer work and the device will enter an error state.";
			warningButtonMessageTest += Environment.NewLine;
			warningButtonMessageTest += "Please contact the Dalvato Engineering Sales Team to buy a full license or extended trial period.";

			if (showButton) 
			{
				btnWarning.Visibility = Visibility.Visible;

				// Alternates a new red brush between opacity 1 and 0.5 each tick, so a visible
				// button blinks on a two-second cycle. A starting foreground whose opacity is not
				// exactly 1 switches to full opacity first.
				if (btnWarning.Foreground.Opacity == 1)
                {
					btnWarning.Foreground = new SolidColorBrush(Colors.Red) { Opacity = 0.5 };
                }
                else
                {
					btnWarning.Foreground = new SolidColorBrush(Colors.Red) { Opacity = 1 };
				}
			}
			else
            {
				btnWarning.Visibility = Visibility.Collapsed;
			}
		}

		private void btnWarning_Click(object sender, RoutedEventArgs e)
		{
			// Shows the text from the most recent tick, which includes the trial notice even when
			// no feature line was added.
			MessageBox.Show(warningButtonMessageTest, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
	}
}
