/*
 * Window for one channel number, defaulting to 1, whose XAML binds to the window itself.
 */
namespace DalveTra.CoSoG2.TEC
{
    using DalveTra.CoSoG2.BasicWindows;
    using System.Windows;

    public partial class TecFanWindow : WindowBase
    {
        public byte ChannelNr { get; set; }

        #region Konstruktor
        public TecFanWindow(byte channelNr = 1)
        {
            ChannelNr = channelNr;
            // ChannelNr is set first, so bindings read the passed channel.
            DataContext = this;

            InitializeComponent();
        }
        #endregion
    }
}
