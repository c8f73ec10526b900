using System;
using System.Collections.Generic;
using DalveTra.CoSoG2.CoSo;
using DalveTra.WpfCore.Guide;
using System.Windows.Controls.Primitives;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Defines a class tutorial
    /// </summary>
    public static class TutorialCoSoBasics
    {


        /// <summary>
        /// A short tour of the main window: the file menu, the output overview, the channel
        /// configuration and how a parameter field reads and writes the device.
        /// </summary>
        public static void Start()
        {
            // The cast throws if the application's main window is not a MainWindow.
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;


            Tutorial tutorial = new Tutorial();
            tutorial.Steps = new List<Step>();
            tutorial.Name = "Configuration Software Basics";

            // The $ prefix makes this an interpolated string, so a literal brace in the text must
            // be doubled.
            string msgStart =
                $"This tutorial shows the basic functions of the configuration software: how the configuration is read, written and saved, where the channels are shown and how values are changed on the device.";

            // The string names the main window element the step points at, so it must match that
            // element's name. The steps are added in the order they are shown.
            tutorial.Steps.Add(new Step(mainWindow, "btnTutorial", "Configuration Software Basics", msgStart, PlacementMode.Right));



            // The text carries <strong> tags, and Environment.NewLine separates the menu entries.
            string msgFileMenu =
                $"<strong>Read Configuration</strong> reads all values from the device and <strong>Write Configuration</strong> writes all values shown back to it." + Environment.NewLine
                + "With <strong>Export Configuration</strong> the whole configuration is saved in an XML file, and <strong>Import Configuration</strong> writes such a file to a device of the same type." + Environment.NewLine
                + "<strong>Import INI Configuration</strong> takes over the settings of an INI configuration file.";

            tutorial.Steps.Add(new Step(mainWindow, "menuFile", "File Menu", msgFileMenu, PlacementMode.Right));



            string msgOverview =
                $"The output overview shows the channels of the selected operating mode with their target and object temperatures. Click on a channel to open the settings of its temperature controller.";

            tutorial.Steps.Add(new Step(mainWindow, "outputOverview", "Output Overview", msgOverview, PlacementMode.Right));



            string msgChannelConfig =
                $"This button opens the configuration of TEC channel 1. There you select which inputs provide the target, object and sink temperature of the channel.";

            // Only channel 1's button is shown. The message names channel 1, so the text and the
            // element name must change together.
            tutorial.Steps.Add(new Step(mainWindow, "btnChannelConfig1", "Channel Configuration", msgChannelConfig, PlacementMode.Right));



            // The first step points at a field the user sets, the target temperature in the output
            // overview; the tool tip window step at a measured one.
            string msgParameterField =
                $"Each parameter field shows the current value of the device and is updated about once per second. To change a value, type the new value and press <strong>Enter</strong>: it is written to the device at once.";

            tutorial.Steps.Add(new Step(mainWindow, "numTarTemp", "Parameter Fields", msgParameterField, PlacementMode.Right));


            string msgToolTipWindow =
                $"A right-click on a parameter field opens its tool tip window with the parameter number. Check <strong>Show in Graph</strong> there to follow the value in the Graph window.";

            // The right-click described here is made on a measured value field, and numHR1TempOut
            // is that field.
            tutorial.Steps.Add(new Step(mainWindow, "numHR1TempOut", "Parameter Tool Tip Window", msgToolTipWindow, PlacementMode.Right));


            // The tutorial starts only after all the steps have been added to Steps.
            tutorial.Start();
        }
    }
}
