using DalveTra.CoSoG2.BasicWindows;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Settings of one high resolution (HR) temperature input.
    /// </summary>
    public partial class TecHrInputWindow : WindowBase
    {
        public byte ChannelNr { get; set; }

        public TecHrInputWindow(byte channelNr)
        {
            ChannelNr = channelNr;
            // Set before InitializeComponent so the controls' instance bindings find ChannelNr.
            DataContext = this;
            InitializeComponent();
        }
    }
}
