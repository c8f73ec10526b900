/*
 * Code-behind for the license window; its constructor only builds the XAML-defined content.
 */
using System.Windows;
using DalveTra.Core;
using DalveTra.CoSoG2.ComControls.BasicPar;

namespace DalveTra.CoSoG2.TEC
{
    /// <summary>
    /// Interaktionslogik für LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow
    {

        public LicenseWindow()
        {
            InitializeComponent();
        }
    }
}
