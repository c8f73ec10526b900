/*
 * Links the I/O window to the hardware info and to the GPIO input-state field. When the hardware
 * info changes, it enables only the GPIO function drop-downs whose number lies within the reported
 * GPIO count. When the input-state field's text changes, it decodes that integer into ten per-pin
 * 0/1 labels.
 */
using System.Text.RegularExpressions;
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using DalveTra.MeCom.TEC;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Interaktionslogik für IoWindow.xaml
    /// </summary>
    public partial class IoWindow
    {
        public IoWindow()
        {
            InitializeComponent();
            GlobalSettings.HwInfos.HwInfoChanged += HwInfos_HwInfoChanged;
            numGpioInputStates.TxtInput.TextChanged += UpdateGpioInputStates;
        }

        private void HwInfos_HwInfoChanged(HwInfoProvider.HwInfo info)
        {
            // The header-free grid update is queued on the dispatcher, because WPF controls can
            // only be changed on their own thread.
            _ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // GPIO configuration
                foreach (object o in gridGpioConfig.Children)
                {
                    // Only drop-down options are handled; labels and other grid children are
                    // skipped.
                    if (!(o is ComControls.BasicPar.Option.DropDownOption dropDown)) continue;

                    // Takes the first run of digits in the control name. A drop-down name without
                    // a digit gives an empty match, and int.Parse throws FormatException.
                    int gpioIdx = int.Parse(Regex.Match(dropDown.Name, @"\d+").Value); // extract digit from named element, i.e. Gpio5Function --> 5
                    // GPIO numbers start at 1. With GpioNrOf = 6, drop-downs 1 to 6 are enabled
                    // and 7 and above are disabled.
                    dropDown.IsEnabled = gpioIdx <= info.GpioNrOf;
                }
            }
                )
            );
        }

        /// <summary>
        /// Shows the current GPIO input states (0 or 1) decoded from the bit mask of the input states field
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateGpioInputStates(object sender, TextChangedEventArgs e)
        {
            // Empty or non-numeric text leaves all labels unchanged.
            if (int.TryParse((sender as TextBox)!.Text, out int num))
            {
                // Bit n-1 drives label n. For example, 5 (binary 101) gives GPIO1 = 1, GPIO2 = 0
                // and GPIO3 = 1. Bits above the tenth are ignored.
                lblGpio1In.Content = ((num & 0b0000_0000_0001) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio2In.Content = ((num & 0b0000_0000_0010) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio3In.Content = ((num & 0b0000_0000_0100) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio4In.Content = ((num & 0b0000_0000_1000) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio5In.Content = ((num & 0b0000_0001_0000) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio6In.Content = ((num & 0b0000_0010_0000) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio7In.Content = ((num & 0b0000_0100_0000) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio8In.Content = ((num & 0b0000_1000_0000) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio9In.Content = ((num & 0b0001_0000_0000) != 0b0000_0000_0000) ? 1 : 0;
                lblGpio10In.Content = ((num & 0b0010_0000_0000) != 0b0000_0000_0000) ? 1 : 0;
            }
        }
    }
}
