/*
 * Builds a tour for setting up object temperature measurement on the first high-resolution input.
 * The text is tailored to the sensor type currently selected in that input's sub-window. If
 * nothing is selected, the tour shrinks to an introduction plus a notice and starts at once.
 * Otherwise the selected option string is sorted into three flags: voltage input, NTC and PT100.
 * These flags pick the wording of the sensor, measurement and conversion steps, and also which
 * measured-value field is highlighted. The remaining steps are the same for all sensors and sit on
 * the sub-window, except the last, which returns to the main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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
    public static class TutorialObjectTemperatureSensor
    {


        public static void Start()
        {

            var mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            // The sub-window is both the source of the selected sensor type and the owner of most
            // steps below.
            var subWindowHrInput1 = mainWindow.SubWindowTecHrInput1;
            // SelectedValue is null when the combo has no selection; the explicit cast passes that
            // null through and throws only for a non-null value of another type.
            var selectedSensorType = (OptionItem)subWindowHrInput1.dropDownSensorTypeActual.Combo1.SelectedValue;


            Tutorial tutorial = new Tutorial();
            tutorial.Steps = new List<Step>();
            tutorial.Name = "Object Temperature Sensor";



            string msgTutorialStart =
                $"This tutorial shows the setup of the object temperature measurement using the HR1 input.";

            // Application.Current.MainWindow is the same object as mainWindow, just without the
            // cast.
            tutorial.Steps.Add(new Step(System.Windows.Application.Current.MainWindow, "btnTutorial", "Object Temperature Sensor", msgTutorialStart, PlacementMode.Right));



            // A null selection is treated as "no device connected". The early return also keeps
            // the code below from reading Option on a null reference.
            if (selectedSensorType == null)
            {
                // This notice step is anchored on the same btnTutorial control as the
                // introduction.
                tutorial.Steps.Add(new Step(System.Windows.Application.Current.MainWindow, "btnTutorial", "Device needs to be connected!  ", "To start this tutorial, a device must be <strong>connected</strong> because the content depends on your <strong>hardware</strong>.", PlacementMode.Right));
                tutorial.Start();
                return;
            }



            // The string == comparisons are exact and case-sensitive. For example, an Option of
            // "VIN2" makes isVoltageInput2, and therefore isVoltageInput_, true.
            bool isVoltageInput = selectedSensorType.Option == "VIN1";
            bool isVoltageInput2 = selectedSensorType.Option == "VIN2";
            bool isVoltageInput_ = isVoltageInput || isVoltageInput2;

            // Contains is a case-sensitive substring test, so "PT100" also matches "PT1000". An
            // Option of "PT1000" therefore sets isPT100, and the four-wire text below names the
            // actual option.
            bool isNTC = selectedSensorType.Option.Contains("NTC");
            bool isPT100 = selectedSensorType.Option.Contains("PT100");




            string msgHighResInput =
                $"All TEC controller models have at least one high-resolution input channel, which is typically used to measure the object temperature. The object temperature is the temperature to which the system is to be regulated. In other words, it is the temperature measurement that ultimately determines the desired target temperature. We recommend configuring this temperature measurement first. Alternatively, all other HR or LR inputs can also be used for object temperature measurement. Clicking this button takes you to the configuration of this input.";

            tutorial.Steps.Add(new Step(Application.Current.MainWindow, "btnHrInput1", "High Resolution Input", msgHighResInput, PlacementMode.Right));




            // AppendLine ends each piece with Environment.NewLine, so the builder turns into one
            // multi-line message for the sensor type step.
            System.Text.StringBuilder informationAboutInput = new System.Text.StringBuilder();
            informationAboutInput.AppendLine("The following temperature sensors can generally be connected to the HR inputs:");
            informationAboutInput.AppendLine("NTC, PT100, PT1000, or sensors with a voltage output.");
            informationAboutInput.AppendLine();
            // Voltage inputs get the differential-voltage sentence. All other options get the
            // resistance sentence, with the option string inserted as the sensor name.
            if (isVoltageInput_)
            {
                informationAboutInput.AppendLine("Your device has an input for <strong>differential voltage</strong> measurement.");
            }
            else
            {
                informationAboutInput.AppendLine($"Your device has an input for <strong>resistance</strong> measurement. You should connect a <strong>{selectedSensorType.Option} sensor</strong> to this input.");
            }

            informationAboutInput.AppendLine("It is not possible to simply connect a different type of sensor. In addition to reconfiguring the software, the hardware also needs to be re-equipped.");


            informationAboutInput.AppendLine();
            if (isVoltageInput_)
            {
                informationAboutInput.AppendLine("Refer to the 'TEC Controller Application Note - Voltage Output Temperature Sensors (-VINx) 5217' to see how to connect a voltage type sensor.");
            }
            else
            {
                // The NTC and PT100 checks are independent ifs. A resistance option matching
                // neither adds no wiring text and goes straight to the data-sheet sentence; one
                // matching both would get both paragraphs.
                if (isNTC)
                {
                    informationAboutInput.AppendLine("Since your device is an <strong>NTC</strong> type, it has a <strong>2-wire input</strong> for the sensor. Please connect the sensor between UA and UB.");
                }
                if (isPT100)
                {
                    informationAboutInput.AppendLine($"Since your device is an <strong>{selectedSensorType.Option}</strong> type, it has a <strong>4-wire input</strong> for the sensor.");
                    informationAboutInput.AppendLine("The 4-wire measurement is used to compensate for the line resistance.");
                    informationAboutInput.AppendLine("Connect side one of the sensor to UA and IA.");
                    informationAboutInput.AppendLine("Connect side two of the sensor to UB and IB.");
                    informationAboutInput.AppendLine("The 4 wires should be routed as close as possible to the sensor so that the entire line can be compensated.");
                }

            }
            // Append rather than AppendLine, so the message ends without a trailing line break.
            informationAboutInput.Append("The exact position of these connections can be found in the corresponding data sheet.");


            // This step is anchored on the sub-window, so the target name has to match a control
            // there rather than in the main window.
            tutorial.Steps.Add(new Step(subWindowHrInput1, "dropDownSensorTypeActual", "Sensor Type", informationAboutInput.ToString(), PlacementMode.Right));





            System.Text.StringBuilder msgMeasured = new System.Text.StringBuilder();
            msgMeasured.AppendLine("The sensor is connected to the analog-to-digital converter.");


            // The same flag also chooses the highlighted field: numMeasVoltage for voltage inputs,
            // numMeasResistance otherwise.
            if (isVoltageInput_)
            {

                msgMeasured.AppendLine("Since your device has a voltage input, the measured voltage is displayed here.");
                msgMeasured.Append("Here you can check whether the measured voltage corresponds to the expected value.");

                tutorial.Steps.Add(new Step(subWindowHrInput1, "numMeasVoltage", "Measured voltage", msgMeasured.ToString(), PlacementMode.Right));

            }
            else
            {

                msgMeasured.AppendLine("Since your device has a resistance measurement input, the measured resistance is displayed here.");
                msgMeasured.Append("Here you can check whether the measured resistance corresponds to the expected value.");

                tutorial.Steps.Add(new Step(subWindowHrInput1, "numMeasResistance", "Measured resistance", msgMeasured.ToString(), PlacementMode.Right));


            }




            // Starts empty, and the three independent ifs overwrite it in turn. The last match
            // wins, so the voltage text takes precedence; an option matching none of the three
            // leaves the string empty.
            string msgConversion = "";

            if (isNTC)
            {
                // This message breaks lines with a literal \r\n instead of Environment.NewLine.
                msgConversion = "Here, the measured resistance is converted into a temperature. To convert resistance to temperature, you must enter 3 reference points correctly. The default values are based on a 10k NTC sensor with a B-value of 3988K.\r\n"
                    + "If you are using a different sensor, please adjust the resistance values to the corresponding temperatures so that they match the values in your sensor’s datasheet. ";
            }

            if (isPT100)
            {
                msgConversion = "Here, the measured resistance is converted into a temperature. For PT100 or PT1000 conversion, you can only adjust the temperature offset and gain.";
            }

            if (isVoltageInput_)
            {
                msgConversion = "Here, the measured voltage is converted into a temperature. You have to adjust the <strong>Reference Temp, Reference Voltage and Temperature Slope</strong> to the correct values of your sensor. Please check the data sheet of your sensor.";
            }

            tutorial.Steps.Add(new Step(subWindowHrInput1, "dropDownConversionType", "Conversion to temperature", msgConversion, PlacementMode.Right));



            string msgMeasuredTemp =
                $"The measured temperature is displayed here. Please verify that this temperature is plausible.";

            tutorial.Steps.Add(new Step(subWindowHrInput1, "numMeasuredTemperature", "Measured Temperature", msgMeasuredTemp, PlacementMode.Right));




            string msgAdcLimit =
                $"We recommend setting this to ‘Both’. This monitors whether the analog-to-digital converter is reaching its limit. This usually indicates that there is a problem with the wiring or the sensor. If the limits are exceeded, the device enters error mode and the output is switched off.";

            // From here on the steps are the same for every sensor type. Target names must match
            // the sub-window's control names exactly as written.
            tutorial.Steps.Add(new Step(subWindowHrInput1, "dropDownAdcLimitErrors", "ADC Limit", msgAdcLimit, PlacementMode.Right));


            string msgLimitError =
                $"We recommend setting this option to ‘Both’. This monitors whether the temperature limits are exceeded. If the limits are exceeded, the device enters error mode and the output is switched off.";

            tutorial.Steps.Add(new Step(subWindowHrInput1, "dropTempLimitErrors", "Temp Limit Errors", msgLimitError, PlacementMode.Right));



            string msgTempUpperLimit =
                $"Please set the upper limit for temperature monitoring here.";

            tutorial.Steps.Add(new Step(subWindowHrInput1, "numTempUpperThreshold", "Upper Limit", msgTempUpperLimit, PlacementMode.Right));


            string msgTempLowerLimit =
                $"Please set the lower limit for temperature monitoring here.";

            tutorial.Steps.Add(new Step(subWindowHrInput1, "numTempLowerThreshold", "Lower Limit", msgTempLowerLimit, PlacementMode.Right));




            string msgMeasInput1 =
                $"You have completed the setup of the object temperature measurement. You should now see your measured temperature here.";

            // The last step moves back to the main window's numHR1TempOut, where the configured
            // input's temperature appears.
            tutorial.Steps.Add(new Step(Application.Current.MainWindow, "numHR1TempOut", "High Resolution Input", msgMeasInput1, PlacementMode.Right));



            // Reached only when a sensor type was selected; the other path started the tour
            // earlier.
            tutorial.Start();
        }
    }
}
