using System.Reflection;
using DalveTra.CoSoG2.BasicWindows;

namespace DalveTra.CoSoG2.CoSo
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : WindowBase
    {
        public AboutWindow()
        {
            InitializeComponent();
            // The assembly version is built from VersionDefinition (major.minor).
            txtVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString(2);
        }
    }
}
