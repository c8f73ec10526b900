/*
 * Builds a one-step tour that works as a menu of the other tutorials. The single step carries a
 * list of paths, each pairing a label with a RelayCommand whose action calls that tutorial's
 * static Start. The paths are added in the top-to-bottom order that the step's message recommends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using DalveTra.CoSoG2.ComControls.BasicPar.Option;
using DalveTra.CoSoG2.CoSo;
using DalveTra.WpfCore.Commands;
using DalveTra.WpfCore.Guide;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Defines a class tutorial
    /// </summary>
    public static class TutorialOverview
    {

        public static void Start()
        {
            // The cast throws if the main window is not a MainWindow.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;


            Tutorial tutOverview = new Tutorial();
            tutOverview.Steps = new List<Step>();
            tutOverview.Name = "Tutorial Overview";


            string msgStart =
                $"Ideally, the tutorials should be worked through from top to bottom. Some tutorials can only be started if a device is connected, because the content depends on the connected controller. Please note, that changes made during the tutorial are taking effect on the controller (such as turning on the output).";

            var overviewStep = new Step(mainWindow, "btnTutorial", "Tutorial Selection", msgStart, PlacementMode.Right);


            // Paths is assigned before any path is added. The step is added to the tour before its
            // paths are filled, which works because the list holds the same Step object.
            overviewStep.Paths = new List<Path>();
            tutOverview.Steps.Add(overviewStep);




            // Each command ignores its parameter (the discard) and starts a new tutorial with its
            // own step list.
            overviewStep.Paths.Add(new Path($"Configuration Software Basics", new RelayCommand((_) => { TutorialCoSoBasics.Start(); })));

            overviewStep.Paths.Add(new Path($"Object Temperature Sensor", new RelayCommand((_) => { TutorialObjectTemperatureSensor.Start(); })));

            overviewStep.Paths.Add(new Path($"General Settings", new RelayCommand((_) => { TutorialGeneralSettings.Start(); })));

            overviewStep.Paths.Add(new Path($"Temperature Controller Setup", new RelayCommand((_) => { TutorialTemperatureControllerSetup.Start(); })));

            overviewStep.Paths.Add(new Path($"Configuration Software Advanced", new RelayCommand((_) => { TutorialCoSoAdvanced.Start(); })));


            // Starts the menu; the chosen path's command begins the next tutorial.
            tutOverview.Start();

        }

    }
}
