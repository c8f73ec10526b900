using DalveTra.MeCom.Core;
using DalveTra.MeCom.TEC;

namespace DalveTra.CoSoG2.TEC {
    using System.Windows;
    using System.Windows.Controls;
    using DalveTra.MeCom.Core;
    using DalveTra.CoSoG2.ComControls;
    using DalveTra.MeCom.TEC;
    using DalveTra.CoSoG2.BasicWindows;

    /// <summary>
    /// Interaction logic for ExtraFunctionsWindow.xaml
    /// </summary>
    public partial class ExtraFunctionsWindow : WindowBase {
        /// <summary>
        /// Initializes a new instance of the ExtraFunctionsWindow class.
        /// </summary>
        public ExtraFunctionsWindow() {
            // Builds the five controls named in the XAML; those fields stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
