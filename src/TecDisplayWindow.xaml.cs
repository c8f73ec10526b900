/*
 * Window that raises property change notifications through a NotifyProperty helper, which it
 * builds from itself before its XAML components load.
 */
namespace DalveTra.CoSoG2.TEC
{
    using DalveTra.Core.PropHelper;
    using DalveTra.CoSoG2.BasicWindows;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Formuláø pro nastavení textù DisplayFormatStringPopup-ù
    /// </summary>
    public partial class TecDisplayWindow : WindowBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check when nothing
        /// subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        protected NotifyProperty Props;

        #region Konstruktor
        public TecDisplayWindow()
        {
            Props = new NotifyProperty(this);

            InitializeComponent();
        }
        #endregion
    }
}
