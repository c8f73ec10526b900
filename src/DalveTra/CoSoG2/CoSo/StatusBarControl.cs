/*
 * User control whose whole content and layout come from its XAML markup.
 */
using System.Windows.Controls;

namespace DalveTra.CoSoG2.CoSo;

public partial class StatusBarControl : UserControl
{
    public StatusBarControl()
    {
        InitializeComponent();
    }
}
