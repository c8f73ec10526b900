/*
 * Code-behind for the parallel-bipolar common-mode panel, derived from OperatingModeBase. After
 * the XAML loads, text typed into the stable-temperature input sets the inherited
 * ObjectBackgroundColor. When the thermal model or output-stage input changes,
 * AdjustGuiOnThermalModelChanged collapses every numeric field and re-shows the relevant ones. The
 * controller button hands off to the base class to open the sub-window for ChannelNr.
 */
using DalveTra.Core.PropHelper;
using System.Windows;
using System.Windows.Controls;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Interaction logic for ParallelBipolarCommonMode.xaml
    /// </summary>
    public partial class ParallelBipolarCommonMode : OperatingModeBase
    {
        public ParallelBipolarCommonMode()
        {
            // InitializeComponent has to come first because numberTempStable is only assigned
            // while the XAML loads.
            InitializeComponent();
            numberTempStable.TxtInput.TextChanged += UpdateObjectStatusBackgroundColor;
        }

        public override void AdjustGuiOnThermalModelChanged(ThermalModelEnum thermalModel, OutputStageInputSelectionEnum outputStageInputSelection)
        {
            // Hiding everything up front lets each branch below only add fields. A selection
            // outside both cases therefore leaves all seven collapsed.
            numTarTemp.Visibility = Visibility.Collapsed;
            numUpperBoundary.Visibility = Visibility.Collapsed;
            numLowerBoundary.Visibility = Visibility.Collapsed;
            numObjTemp.Visibility = Visibility.Collapsed;
            numSinkTemp.Visibility = Visibility.Collapsed;
            numFixedCurrent.Visibility = Visibility.Collapsed;
            numFixedVoltage.Visibility = Visibility.Collapsed;

            switch (outputStageInputSelection)
            {
                case OutputStageInputSelectionEnum.CurrentVoltage:

                    numFixedCurrent.Visibility = Visibility.Visible;
                    numFixedVoltage.Visibility = Visibility.Visible;

                    break;

                case OutputStageInputSelectionEnum.TemperatureController:

                    numObjTemp.Visibility = Visibility.Visible;

                    // Example: PeltierFullControl shows object, target and sink temperature.
                    // ResistorHeatOnly and FanCoolOnly add only target temperature, and an
                    // unlisted model shows object temperature alone.
                    switch (thermalModel)
                    {
                        case ThermalModelEnum.PeltierFullControl:

                            numTarTemp.Visibility = Visibility.Visible;
                            numSinkTemp.Visibility = Visibility.Visible;

                            break;

                        case ThermalModelEnum.PeltierHeatCoolOnly:

                            numUpperBoundary.Visibility = Visibility.Visible;
                            numLowerBoundary.Visibility = Visibility.Visible;
                            numSinkTemp.Visibility = Visibility.Visible;

                            break;

                        case ThermalModelEnum.ResistorHeatOnly:

                            numTarTemp.Visibility = Visibility.Visible;

                            break;

                        case ThermalModelEnum.FanCoolOnly:

                            numTarTemp.Visibility = Visibility.Visible;

                            break;
                    }

                    break;
            }
        }

        private void btnController_Click(object sender, RoutedEventArgs e)
        {
            // The sub-window depends on the inherited ChannelNr; channels outside 1 to 4 open
            // nothing.
            OpenTemperatureControllerView();
        }
    }
}
