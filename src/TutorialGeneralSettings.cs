/*
 * Builds a tour of the general operating mode and the temperature source selection for channel 1.
 * The first steps point at controls in the main window. One step then attaches the main window's
 * popup-opening method to its PreStepAction, so the channel configuration popup is shown when that
 * step is reached. The steps after it point at drop-downs and fields inside that popup, so they
 * depend on that step coming first.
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
    public static class TutorialGeneralSettings
    {


        public static void Start()
        {
            // The cast throws if the application's main window is not a MainWindow. The window is
            // also needed for its popup method below.
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;


            Tutorial tutorial = new Tutorial();
            tutorial.Steps = new List<Step>();
            tutorial.Name = "General Settings";

            string msgStart =
                $"This tutorial shows the setup of the general operating mode and the temperature source selection.";

            tutorial.Steps.Add(new Step(mainWindow, "btnTutorial", "General Settings", msgStart, PlacementMode.Right));


            string msgOperatingMode =
                $"The general operating mode can be set here. Depending on the device, more or fewer options are available. The unipolar and mixed modes also require an additional license after the initial test phase of 150 hours. For this tutorial, we will use the <strong>bipolar</strong> mode. Please ensure that the mode is set to bipolar. ";

            // Asks the user to choose bipolar mode. The temperature controller tutorial later
            // checks for this mode before it will run its full set of steps.
            tutorial.Steps.Add(new Step(mainWindow, "dropDownOperatingMode", "Set General Mode", msgOperatingMode, PlacementMode.Right));


            string msgChannelConfig =
                $"A window for channel assignment will open in the next step of this tutorial. You can open it later by clicking this icon.";

            // Only highlights the configuration button and announces the window. The next step is
            // what actually opens it.
            tutorial.Steps.Add(new Step(mainWindow, "btnChannelConfig1", "Open TEC-Channel 1 Configuration", msgChannelConfig, PlacementMode.Right));





            string msgTargetSource =
                $"Each TEC channel has 3 temperature inputs. This setting is for the target temperature and should be set to <strong>Default</strong> for this tutorial.";


            var targetSourceSelectionStep = new Step(mainWindow, "dropDownTargetSource", "Target Source Selection", msgTargetSource, PlacementMode.Right);
            // The += attaches ShowTecChannelConfigPopup1 to this step's PreStepAction. Without it,
            // dropDownTargetSource and the following popup controls would be targeted while the
            // popup is closed.
            targetSourceSelectionStep.PreStepAction += mainWindow.ShowTecChannelConfigPopup1;


            tutorial.Steps.Add(targetSourceSelectionStep);



            string msgObjectSource =
                $"Select the sensor that measures the temperature to be controlled. This is usually <strong>HR1</strong>.";

            // This step and the two after it target controls in the popup opened by the previous
            // step. No step here closes it.
            tutorial.Steps.Add(new Step(mainWindow, "dropDownObjectSource", "Object Source Selection", msgObjectSource, PlacementMode.Right));




            string msgSinkSource =
                $"Ideally, there should also be a temperature sensor on the other side of the Peltier element to monitor the heat sink temperature. This protects the Peltier from overheating and optimizes control because the temperature difference across the Peltier element is known. If you have configured one, select the corresponding input. Otherwise, set this setting to <strong>Fixed</strong>. ";

            tutorial.Steps.Add(new Step(mainWindow, "dropDownSinkSource", "Sink Source Selection", msgSinkSource, PlacementMode.Right));


            string msgSinkFixedTemp =
                $"If you have set the <strong>Sink Source Selection</strong> to <strong>Fixed</strong>, then set the approximate heat sink temperature here. This is only used for optimizing Peltier linearization and does not need to be precise.";

            tutorial.Steps.Add(new Step(mainWindow, "numSinkFixedTemp", "Sink Source Selection", msgSinkFixedTemp, PlacementMode.Right));


            // Started only after every step, including the one with the pre-step action, has been
            // added.
            tutorial.Start();
        }
    }
}
