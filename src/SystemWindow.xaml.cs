/*
 * Code-behind for a WindowBase-derived window whose constructor only loads its XAML-defined
 * content.
 */
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.CoSoG2.InterfaceManager;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Path = System.IO.Path;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Interaction logic for SystemWindow.xaml
    /// </summary>
    public partial class SystemWindow : WindowBase
    {
        public SystemWindow()
        {
            InitializeComponent();
        }
    }
}
