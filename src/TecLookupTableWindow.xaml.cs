/*
 * Shows the lookup-table state of up to four channels and downloads a chosen CSV lookup table to
 * the device. The constructor builds a command object on the given query set and starts a
 * background thread that, every two seconds, reads each channel's status and updates that
 * channel's status text and Start/Stop buttons. The file dialog stores the chosen path in a
 * notifying property, and the download button starts a second thread, but only while none is
 * running. That thread downloads the file with progress reports, then polls channel 1 until the
 * table reports activity. Worker threads never touch controls directly; every UI change is queued
 * through Application.Current.Dispatcher.BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using DalveTra.Core.Diagnostics;
using DalveTra.Core.Threading;
using DalveTra.Core.TypeHelper;
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.MeCom.Core;
using DalveTra.MeCom.TEC.LookupTable;
using DalveTra.CoSoG2.ComControls;
using DalveTra.Core.PropHelper;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Interaction logic for TecLookupTableWindow.xaml
    /// </summary>
    public partial class TecLookupTableWindow : WindowBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Upper bound of the status poll loop. Channels are numbered from 1 up to this value,
        /// matching the four control groups handled in SetLookupStatusElementState.
        /// </summary>
        private const byte maxLutChannelCount = 4;

        /// <summary>
        /// Polling thread started in Initialize. Its cancellation token both ends the loop and
        /// interrupts the two-second wait.
        /// </summary>
        private ThreadCreator threadCreatorStatusUpdate = null;
        /// <summary>
        /// Download thread, or null while no download is running. btnStartDownload_Click tests it
        /// before starting one, and DownloadDataThread clears it in its finally block.
        /// </summary>
        private ThreadCreator threadCreatorDownload = null;
        private MeComQuerySet querySet = null;
        private LutG1Cmd lutG1Cmd = null;

        /// <summary>
        /// Backing store for the notifying properties. It is created first in the constructor
        /// because SelectedLookupTableFile reads and writes through it.
        /// </summary>
        protected NotifyProperty Props = null;

        /// <summary>
        /// Defaults to C:\ until a file is chosen. It is used both as the download source and as
        /// the file dialog's starting location.
        /// </summary>
        public string SelectedLookupTableFile { get => Props.Get(@"C:\", "SelectedLookupTableFile"); set => Props.Set(value, "SelectedLookupTableFile"); }

        /// <summary>
        /// Starts with an empty delegate, so the event is never null when raised.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public TecLookupTableWindow(MeComQuerySet querySet) : base()
        {
            Props = new(this);

            InitializeComponent();
            // Runs after InitializeComponent because the poll thread it starts queues writes to
            // the named controls.
            Initialize(querySet);
        }

        /// <summary>
        /// Stores the query set and starts status polling. Each call creates a new command object
        /// and a new poll thread.
        /// </summary>
        public void Initialize(MeComQuerySet querySet)
        {
            this.querySet = querySet;
            this.lutG1Cmd = new LutG1Cmd(querySet);

            threadCreatorStatusUpdate = new ThreadCreator(new ThreadStart(StatusUpdateThread), "Lookup Table, Status Update");
            threadCreatorStatusUpdate.Start();
        }

        private void StatusUpdateThread()
        {
            // Waits first and updates second, so the first status appears about two seconds after
            // start. WaitOne returns true once cancellation is signalled, which ends the thread
            // without one more update.
            while (!threadCreatorStatusUpdate.CancellationToken.IsCancellationRequested)
            {
                if (threadCreatorStatusUpdate.CancellationToken.WaitHandle.WaitOne(2000))
                    return;

                UpdateStatusValues();
            }
        }

        private void UpdateStatusValues()
        {
            // When the version check fails, no command is sent and all four channels show the
            // no-connection state.
            if(querySet.VersionIsOK)
            {
                for(byte channelNr=1; channelNr <= maxLutChannelCount; channelNr++)
                {
                    try
                    {
                        // The null first argument is passed through to every lutG1Cmd call in this
                        // window.
                        var lutStatus = lutG1Cmd.GetStatus(null, channelNr);
                        switch (lutStatus)
                        {
                            case LutG1Status.Running:
                                {
                                    int selLine = lutG1Cmd.GetCurrentTableLine(null, channelNr) + 2;
                                    // While running, Start is disabled and Stop is enabled.
                                    SetLookupStatusElementState(channelNr, $"Executing Line {selLine}", false, true);
                                    break;
                                }
                            case LutG1Status.SearchingStartLine:
                                {
                                    // While searching for the start line, Start is enabled and
                                    // Stop is disabled.
                                    SetLookupStatusElementState(channelNr, $"{lutStatus.GetDescription()}", true, false);
                                    break;
                                }
                            case LutG1Status.None:
                            case LutG1Status.Stopped:
                            case LutG1Status.Finished:
                            case LutG1Status.SweepWaiting:
                            case LutG1Status.WaitingForTAMBWithin:
                                {
                                    // In these idle or waiting states both buttons are disabled
                                    // and the enum description is shown.
                                    SetLookupStatusElementState(channelNr, $"{lutStatus.GetDescription()}", false, false);
                                    break;
                                }
                            default:
                                {
                                    // Any other enum value is shown through its interpolated
                                    // value.
                                    SetLookupStatusElementState(channelNr, $"Unknown Status Nr. {lutStatus}", false, false);
                                    break;
                                }
                        }
                    }
                    catch (ComCommandException ex)
                    {
                        TraceLog.Warn($"Exception: {ex.Message}");
                        ComLost(channelNr);
                    }
                }
            }
            else
            {
                ComLost(1);
                ComLost(2);
                ComLost(3);
                ComLost(4);
            }
        }

        private void ComLost(byte channelNr)
        {
            // Disables both buttons so no start or stop can be attempted without a connection.
            SetLookupStatusElementState(channelNr, "No connection!", false, false);
        }

        /// <summary>
        /// Runs on the download thread. Every exit path, including the early return, passes through
        /// finally, so another download can be started afterwards.
        /// </summary>
        private void DownloadDataThread()
        {
            try
            {
                if (!querySet.IsReady)
                {
                    ShowErrorMessageBox("The Configuration Software must be connected to Start the Lookup Table download!");
                    return;
                }

                // SetFileDownloadProgress is passed as the progress callback, so progress values
                // reach the progress bar through the dispatcher.
                lutG1Cmd.DownloadLookupTable(null, SelectedLookupTableFile, SetFileDownloadProgress);

                LutG1Status status = LutG1Status.None;
                int errorCount = 0;
                // After the transfer, channel 1 is polled every 100 ms until its status is neither
                // None nor Finished. A cancellation request also ends the loop.
                while (!threadCreatorDownload.CancellationToken.IsCancellationRequested)
                {
                    status = lutG1Cmd.GetStatus(null, 1);
                    if (status != LutG1Status.None && status != LutG1Status.Finished)
                        break;

                    // errorCount counts polls, not failures. Polls 1 to 49 each wait 100 ms, and
                    // poll 50 throws, which gives roughly five seconds before the timeout.
                    errorCount++;
                    if (errorCount < 50)
                    {
                        threadCreatorDownload.CancellationToken.WaitHandle.WaitOne(100);
                    }
                    else
                    {
                        throw new LutG1Exception("Timeout while trying to get Lookup Table status!");
                    }
                }

                // Reached when the loop ends, either because the status showed activity or because
                // cancellation was requested.
                SetFileDownloadProgress(100.0, "Download successful");
            }
            catch (FileNotFoundException fnfe)
            {
                ShowErrorMessageBox(fnfe.Message);
            }
            catch
            {
                ShowErrorMessageBox(null);
                throw;
            }
            finally
            {
                // Clearing the reference re-enables the guard in btnStartDownload_Click.
                threadCreatorDownload = null;
            }
        }

        private void btnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog selectDialog = new OpenFileDialog();
            selectDialog.Filter = "Lookup Table file (.csv)|*.csv";

            // The check uses File.Exists, so a stored path that is not an existing file is also
            // replaced by C:\.
            if (!File.Exists(SelectedLookupTableFile))
                SelectedLookupTableFile = @"C:\"; //fallback for drives that doesn't exist on the configuration PC

            selectDialog.InitialDirectory = SelectedLookupTableFile;

            if (selectDialog.ShowDialog().GetValueOrDefault())
            {
                SelectedLookupTableFile = selectDialog.FileName;
                // Download becomes possible only after a file has been confirmed in the dialog.
                btnStartDownload.IsEnabled = true;

                ScrollTextBoxToEnd();
            }
        }

        private void btnStartDownload_Click(object sender, RoutedEventArgs e)
        {
            // Prevents a second concurrent download while DownloadDataThread has not yet cleared
            // the reference.
            if (threadCreatorDownload == null)
            {
                threadCreatorDownload = new ThreadCreator(new ThreadStart(DownloadDataThread), "Lookup Table, Download");
                threadCreatorDownload.Start();
            }
        }

        private void parent_ContentRendered(object sender, EventArgs e)
        {
            // Shows the end of the stored path once the window has rendered, then gives the file
            // button the focus.
            ScrollTextBoxToEnd();
            btnSelectFile.Focus();
        }

        /// <summary>
        /// Focuses the text box and puts the caret at the end of the path, so the file name part
        /// stays visible in a narrow box.
        /// </summary>
        private void ScrollTextBoxToEnd()
        {
            txtSelectedFile.Focus();
            txtSelectedFile.SelectionStart = SelectedLookupTableFile.Length;
        }

        /// <summary>
        /// Can be called from any thread. It queues the update at ContextIdle priority and returns
        /// without waiting. Channel numbers outside 1 to 4 fall into the default case and change
        /// nothing.
        /// </summary>
        private void SetLookupStatusElementState(byte channelNr, string text, bool enableStart, bool enableStop)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                                       new Action(() =>
                                                       {
                                                           switch (channelNr)
                                                           {
                                                               case 1:
                                                                   {
                                                                       txtLookupTableStatus1.Text = text;
                                                                       btnLookupStart1.IsEnabled = enableStart;
                                                                       btnLookupStop1.IsEnabled = enableStop;
                                                                       break;
                                                                   }
                                                               case 2:
                                                                   {
                                                                       txtLookupTableStatus2.Text = text;
                                                                       btnLookupStart2.IsEnabled = enableStart;
                                                                       btnLookupStop2.IsEnabled = enableStop;
                                                                       break;
                                                                   }
                                                               case 3:
                                                                   {
                                                                       txtLookupTableStatus3.Text = text;
                                                                       btnLookupStart3.IsEnabled = enableStart;
                                                                       btnLookupStop3.IsEnabled = enableStop;
                                                                       break;
                                                                   }
                                                               case 4:
                                                                   {
                                                                       txtLookupTableStatus4.Text = text;
                                                                       btnLookupStart4.IsEnabled = enableStart;
                                                                       btnLookupStop4.IsEnabled = enableStop;
                                                                       break;
                                                                   }
                                                               default:
                                                                   {
                                                                       break;
                                                                   }
                                                           }
                                                       }));
        }

        /// <summary>
        /// Also called from the download thread through the progress callback. The percent value
        /// goes straight to the progress bar, and the update is asynchronous.
        /// </summary>
        private void SetFileDownloadProgress(double percent, string status)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                                       new Action(() =>
                                                       {
                                                           progFileDownload.Value = percent;
                                                           txtDownloadStatus.Text = status;
                                                       }));
        }

        /// <summary>
        /// Shows the box on the UI thread, so the worker thread does not block on it. A null
        /// message is replaced by the generic reset hint, and the main window's title is used as
        /// the caption.
        /// </summary>
        private void ShowErrorMessageBox(string message)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                                                       new Action(() =>
                                                       {
                                                           if (message == null)
                                                               message = "An unexpected error occurred during the Lookup Table process!\nPlease check the Trace and the Update Status for additional information.\n\nYou may need to Reset your system to reset the error condition!";

                                                           MessageBox.Show(message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                                                       }));
        }

    }
}
