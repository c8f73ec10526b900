/*
 * Builds and launches a guided tour of the main window's additional function buttons. Each step
 * points at a named control in the main window, shows a title and message, and opens to its right.
 * Steps are appended to a fresh list in the order they should be viewed, and the tour is started
 * only once every step is in place. Most messages are plain strings. The extra-functions step
 * instead carries a TextBlock with a hyperlink, whose navigation request is handled by opening the
 * address in the system shell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DalveTra.CoSoG2.ComControls.BasicPar.Option;
using DalveTra.CoSoG2.CoSo;
using DalveTra.WpfCore.Guide;
using System.Windows.Navigation;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Diagnostics;


namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Defines a class tutorial
    /// </summary>

    class TutorialCoSoAdvanced
    {

        public static void Start()
        {
            // The explicit cast throws InvalidCastException if the current main window is some
            // other window type; every step below uses this window as its owner.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;


            Tutorial tutOverview = new Tutorial();
            // Each Add below appends to this list, so the order of the Add calls is the order in
            // which steps are added to the tour.
            tutOverview.Steps = new List<Step>();
            tutOverview.Name = "Configuration Software Advanced";


            string msgStart =
                $"This tutorial shows all the additional icons and blocks of the Software.";

            // The first step is anchored on btnTutorial, as the opening step of each of the other
            // tutorials is.
            tutOverview.Steps.Add(new Step(mainWindow, "btnTutorial", "Configuration Software Advanced", msgStart, PlacementMode.Right));




            // Each message ends with Environment.NewLine and a chapter reference, so the reference
            // sits on its own line under the description.
            string msgComSettings = "Settings for USB, RS232 (TTL), RS485, CANopen." + Environment.NewLine +
                                    "User Manual Chapter 2.3";


            tutOverview.Steps.Add(new Step(mainWindow, "btnCommunication", "Communication", msgComSettings, PlacementMode.Right));


            string msgIoSettings = "Configuration of the GPIOs, including all the GPIO Functions." + Environment.NewLine +
                                    "User Manual Chapter 6.1";


            tutOverview.Steps.Add(new Step(mainWindow, "btnIO", "I/O", msgIoSettings, PlacementMode.Right));

            string msgLog = "For external plotting and data analysis, logged data can be exported." + Environment.NewLine +
                                    "User Manual Chapter 5.2";


            tutOverview.Steps.Add(new Step(mainWindow, "btnLog", "Log", msgLog, PlacementMode.Right));


            string msgGraph = "The graph displays the data points within a 10-minute range and it will always scroll the graph area automatically. You can choose which values to display in the graph. For example, go to 'Object Temperature,' open the parameter's tool tip window, and check the 'Show in Graph' checkbox." + Environment.NewLine +
                                    "User Manual Chapter 5.1";


            tutOverview.Steps.Add(new Step(mainWindow, "btnGraph", "Graph", msgGraph, PlacementMode.Right));


            // This text contains <strong> tags, as several messages in the other tutorials do.
            string msgGraph2 = "To examine the behavior of a fast-changing system, the TEC Configuration Software features a DSO-like <strong>Real Time Graph</strong> feature." + Environment.NewLine +
                                    "User Manual Chapter 5.1.2";


            tutOverview.Steps.Add(new Step(mainWindow, "btnRealTimeGraph", "Real Time Graph", msgGraph2, PlacementMode.Right));




            string msgLookupTable = "TEC Controllers can store and executing temperature profiles with predefined curves, ramps, slopes and hold times." + Environment.NewLine +
                                    "User Manual Chapter 7.1";


            tutOverview.Steps.Add(new Step(mainWindow, "btnLookupTable", "Lookup Table", msgLookupTable, PlacementMode.Right));



            string msgDisplay = "Settings for our optional OLED display kits (DPY-1113, DPY-1114 and DPY-1115). They can be attached to our TEC Controllers out of the box." + Environment.NewLine +
                                    "User Manual Chapter 6.2";


            tutOverview.Steps.Add(new Step(mainWindow, "btnDisplay", "Display", msgDisplay, PlacementMode.Right));


            string msgSystem = "Shows all System Parameters, measured supplies, temperature management, operating counters. Additional/scroll down PID Values and Error Parameters." + Environment.NewLine +
                                    "User Manual Error Numbers Chapter 8.2";


            tutOverview.Steps.Add(new Step(mainWindow, "btnSystem", "System", msgSystem, PlacementMode.Right));




            string msgLrInput1 = "Similar to HR Input, but made for a NTC sensor." + Environment.NewLine +
                                    "User Manual Chapter 3.2";


            tutOverview.Steps.Add(new Step(mainWindow, "btnLrInput1", "LR Input 1-4", msgLrInput1, PlacementMode.Right));




            // Unlike the neighbouring steps, this message has no chapter reference line.
            string msgTempDevice = "No settings, the measured device temperature is shown 'as an output' of the box.";


            tutOverview.Steps.Add(new Step(mainWindow, "btnDeviceTemp", "Device Temperature", msgTempDevice, PlacementMode.Right));


            // A TextBlock is built here instead of a string, so this step can hold inline content
            // that includes a clickable link; the step is created through the Step overload that
            // takes UI content.
            var textBlock = new TextBlock();
            textBlock.Inlines.Add("License Status of the additional features of the TEC controllers (Cascade Temperature Control,  Driver Channel Splitting, Temperature Estimator)");
            textBlock.Inlines.Add(Environment.NewLine);
            // A WPF Hyperlink outside a navigation host does not open its NavigateUri by itself,
            // so the RequestNavigate handler attached next does the opening.
            var link = new Hyperlink(new Run("See available features here"))
            {
                NavigateUri = new Uri("https://www.vendor.example/products/systems-software-accessories#Features%20for%20TEC%20Controllers")
            };
            link.RequestNavigate += Hyperlink_RequestNavigate;
            textBlock.Inlines.Add(link);


            tutOverview.Steps.Add(new Step(mainWindow, "btnExtraFunctions", "Extra Functions", textBlock, PlacementMode.Right));




            // The message is assembled in three parts, and each appended part starts with a
            // newline, giving four lines: the description, the chapter heading, the fan chapter
            // and the GPIO chapter.
            string msgFanCtrl1 = "Up to two fans can be connected and controlled by the TEC Controller. The fan must be compatible with a PWM control signal input to control the fan speed. The 'Fan Control Feature' is intended to keep the heat sink temperature below a specified temperature." + Environment.NewLine +
                                    "User Manual Error Numbers Chapters:";
            msgFanCtrl1 += Environment.NewLine +
                                    "Fan: 6.1.3";
            msgFanCtrl1 += Environment.NewLine +
                                    "GPIO: 6.1";


            tutOverview.Steps.Add(new Step(mainWindow, "btnFanCtrl1", "Fan Controller", msgFanCtrl1, PlacementMode.Right));


            string msgNotes = "Optional notes about the system, stored on the controller";


            // The last step targets numUserNotes, a value field rather than a sidebar button like
            // the steps before it.
            tutOverview.Steps.Add(new Step(mainWindow, "numUserNotes", "User Notes", msgNotes, PlacementMode.Right));


            // Called only after all steps have been added.
            tutOverview.Start();

        }

        /// <summary>
        /// Opens the clicked link's absolute URI. UseShellExecute must be true because on .NET Core
        /// it defaults to false, and Process.Start cannot launch a URL without the shell.
        /// </summary>
        static void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }

    }
}
