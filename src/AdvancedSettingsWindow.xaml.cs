/*
 * Window built on the shared window base, with its content defined in XAML markup.
 */
using DalveTra.CoSoG2.BasicWindows;

namespace DalveTra.CoSoG2.TEC;

public partial class AdvancedSettingsWindow : WindowBase
{
    #region Constructor


    public AdvancedSettingsWindow()
    {
        InitializeComponent();
    }
  

    #endregion
}
