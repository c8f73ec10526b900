/*
 * Builds a tour to commission channel 1 as a temperature controller driving a Peltier element. It
 * needs bipolar mode. If the main window reports any other operating mode, the tour is cut to the
 * introduction plus a step pointing at the mode drop-down, and it starts at once. Otherwise most
 * steps are anchored on the temperature controller sub-window. They follow the order of setup:
 * keep the output off, choose input and thermal model, check wiring and polarity, enter Peltier
 * data and output limits, review control and ramp settings, set the target, switch on, and
 * observe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DalveTra.CoSoG2.ComControls.BasicPar.Option;
using DalveTra.CoSoG2.CoSo;
using DalveTra.WpfCore.Guide;
using System.Windows.Controls.Primitives;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Defines a class tutorial
    /// </summary>
    public static class TutorialTemperatureControllerSetup
    {


        public static void Start()
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            // Fetched once and reused as the owner window of most of the following steps.
            TecTemperatureControllerWindow subTemperatureControllerWindow = mainWindow.SubWindowTecTemperatureController1;



            Tutorial tutorial = new Tutorial();
            tutorial.Steps = new List<Step>();
            tutorial.Name = "Temperature Controller Setup";

            string msgStart =
                $"In this tutorial, the temperature controller is put into operation to regulate a temperature (object) to a defined target temperature using a Peltier element. It is important that the previous tutorials have been completed, otherwise this tutorial will probably not lead to the desired result.";

            tutorial.Steps.Add(new Step(mainWindow, "btnTutorial", "Temperature Controller Setup", msgStart, PlacementMode.Right));



            // Any value other than Bipolar takes the short path. The general settings tutorial is
            // where the user is asked to set this mode.
            if (mainWindow.SelectedOperatingMode != OperatingModeEnum.Bipolar)
            {
                tutorial.Steps.Add(new Step(mainWindow, "dropDownOperatingMode", "Operation Mode", "To perform this tutorial, the TEC controller must be in bipolar mode. To complete this tutorial, the TEC controller must be in bipolar mode. Please complete the tutorials from top to bottom.", PlacementMode.Right));
                tutorial.Start();
                // The return keeps the commissioning steps out of a tour that could not complete
                // in the current mode.
                return;
            }




            string msgEnable =
                $"Here, the channel output and thus also the temperature control can be switched on and off. Please don't switch it to ON just yet. If you click on the purple area next to this switch, the window for the detailed settings will open.";

            // Points at the main window's on/off switch. The next step highlights the matching
            // switch in the sub-window.
            tutorial.Steps.Add(new Step(mainWindow, "swbOffOn", "Controller Channel OFF ON", msgEnable, PlacementMode.Right));




            string msgChannelEnable = $"You can find the same setting here too. Please don't switch it to ON just yet.";

            // sbEnableOutput is highlighted twice: here with an instruction to leave it off, and
            // near the end to switch it on.
            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "sbEnableOutput", "Controller Channel OFF ON", msgChannelEnable, PlacementMode.Right));




            string msgInputSelection =
                $"The output stage (where the voltage and current for the Peltier are generated) can either be operated manually like a laboratory power supply with voltage and current limitation, or as a temperature controller. In this tutorial, we want to commission the device as a temperature controller, so the switch must be set to <strong>Temperature Controller</strong>.";

            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "ssOutputStageInputSelection", "Output Stage Input Selection", msgInputSelection, PlacementMode.Right));




            string msgThermalModel =
                $"The TEC controller can work with various actuators at the output. In our tutorial, we now want to connect a Peltier device that can heat and cool. Therefore, this setting must be set to <strong>Peltier, Full Control</strong>.";

            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "dropDownThermalModel", "Thermal Model", msgThermalModel, PlacementMode.Right));





            string msgPeltierConnection =
                $"Make sure the Pelter is connected to the OUT+ and OUT- terminals on channel 1. ";

            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "borLoadBlock", "Connecting the Peltier", msgPeltierConnection, PlacementMode.Right));






            // This message joins its two parts with a literal \r\n.
            string msgPolarity =
                $"Depending on how the Peltier element is installed and how the current flows through the Peltier, the object is either heated or cooled. A Peltier element is always labeled on one side. This side becomes cool when the positive terminal is connected to the red cable. \r\n"
                + "Please set the polarity here now. If you are unsure, the polarity can also be changed later. You will see immediately if the temperature is going in the wrong direction. ";

            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "dropPeltierPolarity", "Peltier Polarity", msgPolarity, PlacementMode.Right));




            string msgOutCurrentRange =
                $"Please open the data sheet for your Peltier element and enter the maximum current of the Peltier element here. <strong>It is important that this value is taken from the data sheet</strong>, as it will be used to linearize the Peltier characteristic curve.\r\n"
                + "The maximum current for the control can be limited later at another point. ";

            // The message asks for the data-sheet value because it is used for linearization; the
            // current limit is set separately in a later step.
            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "numPeltierIMax", "Peltier Maximum Current", msgOutCurrentRange, PlacementMode.Right));






            string msgPeltierDeltaTmax =
                $"Please open the data sheet for your Peltier element and enter the Delta Tmax value here. This value is also used for linearizing the Peltier element.";

            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "numPelterdTMax", "Peltier Maximum Temperature Difference", msgPeltierDeltaTmax, PlacementMode.Right));






            string msgOutCurrentLimit =
                $"At the beginning, it is advisable to limit the maximum current. We recommend 10% of the maximum current. So if the Pelter element could handle 10A, we recommend entering 1A for the first time. This prevents the temperature from rising too quickly if something is set incorrectly. ";

            // Worked example from the message: a 10 A Peltier at the recommended 10% gives a first
            // limit of 1 A.
            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "numOutCurrLimit", "Output Current Limitation", msgOutCurrentLimit, PlacementMode.Right));







            string msgOutVoltageLimit =
                $"The TEC controller should always function as a current source whenever possible, as the cooling and heating power mainly depends on the current. This means that the voltage limit can be set slightly above the voltage limit of the Peltier element. Please note that the TEC controller cannot output more voltage than is present at the input. It is recommended that this voltage limit be set to approximately 90% of the input voltage. If you observe that the device frequently functions as a voltage source (i.e., runs at this voltage limit), then the output current limit should be lowered. ";

            // At the suggested 90% of input voltage, a 24 V supply would give a limit of about
            // 21.6 V.
            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "numOutVoltLimit", "Output Voltage Limitation", msgOutVoltageLimit, PlacementMode.Right));






            string msgTargetTempLimit =
                $"These settings can be used to optimize temperature control. We recommend starting with the default settings for now. These default settings are chosen so that virtually any thermal system should reach a stable point. Once the system is running stably, these settings can be optimized using auto tuning. However, it is important that auto tuning is only started when the system is in a balanced state.";

            // The Kp field serves as the anchor for the whole group of controller settings the
            // message describes.
            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "numControlKp", "Temperature Controller", msgTargetTempLimit, PlacementMode.Right));








            string msgTempRamp =
                $"When a new target temperature is set, the setpoint does not simply respond to the new target temperature, but rather a setpoint ramp is created between the currently measured temperature and the new target value. This helps the control system to run smoothly. These settings can be changed here. A faster ramp usually means that the new target temperature is reached more quickly, but it also usually leads to greater overshoot in the target range. ";

            // The ramp step comes before the target step, so the ramp settings are reviewed before
            // a new target temperature is entered.
            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "numTempRampCoarse", "Nominal Temperature Ramp", msgTempRamp, PlacementMode.Right));







            string msgTargetTemp =
                $"With this setting, you can set the target temperature. ";

            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "numTargetTemp", "Target Temperature", msgTargetTemp, PlacementMode.Right));



            string msgEnableControlTask =
                $"As a final step, you can now switch on the control system. And go to the next step to observe the temperature.";

            // Same target as the earlier sub-window switch step, now with the instruction to
            // switch the output on.
            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "sbEnableOutput", "Set Enable to ON", msgEnableControlTask, PlacementMode.Right));

            // At the recommended 2/3 of maximum, a 6 A Peltier would be limited to 4 A.
            string msgObserveTemp =
                $"Observe carefully in which direction the temperature is moving. If the temperature is moving in the wrong direction, the polarity of the Peltier Polarity may be set incorrectly. If everything is working as it should, try different target temperatures. If this works correctly, you can increase the maximum Output Current Limit. We recommend a maximum of 2/3 of the Peltier maximum current, otherwise the efficiency of the Peltier element will be poor. ";

            // This step and the final one open above their controls (PlacementMode.Top) instead of
            // to the right.
            tutorial.Steps.Add(new Step(subTemperatureControllerWindow, "numObjTempAtLoad", "Observe the temperature and current", msgObserveTemp, PlacementMode.Top));


            string msgObserveTemp2 =
                $"You can choose the values to display in the graph. For example, hover your mouse over the 'Object Temperature', open the parameter's tool tip window, and check the 'Show in Graph' checkbox. Do the same for the 'Actual Current' then open the Graph window using the Graph icon on the left.";

            // The final step returns to the main window's object temperature field, where the
            // graph icon mentioned in the message is reached.
            tutorial.Steps.Add(new Step(mainWindow, "numObjTemp", "Observe the temp. and current in the Graph window", msgObserveTemp2, PlacementMode.Top));

            tutorial.Start();
        }

    }
}
