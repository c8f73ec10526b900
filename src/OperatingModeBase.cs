/*
 * Base class for the operating-mode panels. It keeps per-channel state in a NotifyProperty store,
 * turns a status number typed into a text box into a background brush, and opens the
 * temperature-controller sub-window for the channel. Subclasses load their XAML, subscribe
 * UpdateObjectStatusBackgroundColor to a text box and override AdjustGuiOnThermalModelChanged,
 * whose base version does nothing.
 */
using DalveTra.CoSoG2.CoSo;
using DalveTra.Core.PropHelper;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace DalveTra.CoSoG2.TEC
{
    public class OperatingModeBase : UserControl, INotifyPropertyChanged
    {
        #region EventHandler

        /// <summary>
        /// Starting with an empty delegate means the event can be raised without a null check.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion

        protected NotifyProperty Props;

        #region Properties

        public byte ChannelNr
        {
            get => Props.Get((byte)1);
            set => Props.Set(value);
        }

        public Brush ObjectBackgroundColor
        {
            get => Props.Get(Brushes.Transparent);
            set => Props.Set(value);
        }

        #endregion Properties

        public OperatingModeBase()
        {
            // The base constructor runs before any subclass constructor body, so Props already
            // exists when derived code reads or sets a property.
            Props = new NotifyProperty(this);
        }

        public void UpdateObjectStatusBackgroundColor(object sender, TextChangedEventArgs e)
        {
            // Get the TextBox that triggered the event
            if (int.TryParse((sender as TextBox).Text, out var value))
            {
                // This is reached only when the text parses as an int; otherwise the brush keeps
                // its current value. 1 gives orange, 2 gives lime green, and any other integer,
                // such as 0 or 7, resets the brush to transparent.
                switch (value)
                {
                    case 1:
                        ObjectBackgroundColor = Brushes.Orange;
                        break;
                    case 2:
                        ObjectBackgroundColor = Brushes.LimeGreen;
                        break;
                    default:
                        ObjectBackgroundColor = Brushes.Transparent;
                        break;
                }
            }
        }

        public void OpenTemperatureControllerView()
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            // Only channels 1 to 4 have a sub-window, and any other ChannelNr opens nothing. For
            // example, 3 calls ShowAndFocus on SubWindowTecTemperatureController3.
            switch (ChannelNr)
            {
                case 1:
                    mw.SubWindowTecTemperatureController1.ShowAndFocus();
                    break;

                case 2:
                    mw.SubWindowTecTemperatureController2.ShowAndFocus();
                    break;

                case 3:
                    mw.SubWindowTecTemperatureController3.ShowAndFocus();
                    break;

                case 4:
                    mw.SubWindowTecTemperatureController4.ShowAndFocus();
                    break;
            }
        }

        public virtual void AdjustGuiOnThermalModelChanged(ThermalModelEnum thermalModel, OutputStageInputSelectionEnum outputStageInputSelection)
        {
        }
    }
}
