/*
 * Settings window that builds a MeComG2Cmd from the given query set. A button click fetches a
 * string through GetBigData into a text box. On a ComCommandException, a fixed error text is shown
 * instead and the exception message is logged as a warning.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DalveTra.MeCom.Core;
using DalveTra.MeCom.TEC;
using DalveTra.WpfCore.WindowPlace;

namespace DalveTra.CoSoG2.TEC
{
    public partial class MeSettingsWindow
    {
        private MeComG2Cmd meComG2Cmd;

        public MeSettingsWindow(MeComQuerySet querySet)
        {
            InitializeComponent();
            meComG2Cmd = new MeComG2Cmd(querySet);
        }

        public void ShowAndFocus()
        {
            base.ShowAndFocus();
            // After showing the window, reports its type name with "0" appended as not open.
            WindowPositionHandler.Instance.WindowPlace.ChangeWindowOpenState(GetType().Name + 0, false);
        }

        private void btnLoadFreeRtosStatistics(object sender, RoutedEventArgs e)
        {
            dynamic memorySettings;
            try
            {
                // The result is dynamic, so the later Text assignment is bound at run time.
                memorySettings = meComG2Cmd.GetBigData(null, 217, 1, MeComG2Cmd.MeParType.String);
            }
            catch (ComCommandException cex)
            {
                memorySettings = "Error while trying to load FreeRTOS Statistics!";
                Core.Diagnostics.TraceLog.Warn("Exception: {0}", cex.Message);
            }
            textBoxFreeRtosStatistics.Text = memorySettings;
        }

    }
}
