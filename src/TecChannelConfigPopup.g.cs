using System;
using System.ComponentModel;
using System.Windows;
 using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using DalveTra.CoSoG2.BasicWindows;
using DalveTra.CoSoG2.ComControls;
using DalveTra.Core;
using DalveTra.CoSoG2.ComControls.BasicPar;
using DalveTra.CoSoG2.ComControls.BasicPar.Option;
using DalveTra.MeCom.Core;
using DalveTra.MeCom.TEC;
using OxyPlot.Wpf;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using System.Windows.Threading;
namespace DalveTra.CoSoG2.TEC {
    /// <summary>
    /// TecChannelConfigPopup
    /// </summary>
    public class TecChannelConfigPopup : System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector, INotifyPropertyChanged {
        protected DalveTra.Core.PropHelper.NotifyProperty Props;        
        
        internal DalveTra.CoSoG2.TEC.TecChannelConfigPopup parent;

        
        #line 20 "..\..\..\..\view\TEC\Popups\TecChannelConfigPopup.xaml"
        public DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption dropDownTargetSource;

        
        #line default
        #line hidden

        
        #line 54 "..\..\..\..\view\TEC\Popups\TecChannelConfigPopup.xaml"
        public DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption dropDownObjectSource;

        
        #line default
        #line hidden

        
        #line 88 "..\..\..\..\view\TEC\Popups\TecChannelConfigPopup.xaml"
        internal DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption dropDownSinkSource;

        
        #line default
        #line hidden

        
        #line 104 "..\..\..\..\view\TEC\Popups\TecChannelConfigPopup.xaml"
        internal DalveTra.CoSoG2.ComControls.BasicPar.Number numSinkFixedTemp;

        
        #line default
        #line hidden

        private bool _contentLoaded;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        
        public Visibility VisibilityMode {
            get { return Props.Get(Visibility.Hidden); }
            set { Props.Set(value); }
        }

        public byte ChannelNr { get; set; }
        
        public TecChannelConfigPopup(byte channelNr, double positionTop) {
            Props = new DalveTra.Core.PropHelper.NotifyProperty(this);
            
            this.ChannelNr = channelNr;
            Canvas.SetLeft(this, 253);
            Canvas.SetTop(this, positionTop);
            
            this.InitializeComponent();
            GlobalSettings.HwInfos.HwInfoChanged += this.HwInfos_HwInfoChanged;
        }
        
        #region Public & Private
        
        /// <summary>
        /// Shows Popup.
        /// </summary>
        public void Show() {
            this.VisibilityMode = Visibility.Visible;
        }
        /// <summary>
        /// Hides Popup.
        /// </summary>
        public void Hide() {
            VisibilityMode = Visibility.Hidden;
        }
        /// <summary>
        /// Toggles Popup.
        /// </summary>
        public void Toggle() {
            if (this.VisibilityMode == Visibility.Visible)
                this.VisibilityMode = Visibility.Hidden;
            else
                this.VisibilityMode = Visibility.Visible;
        }
        
        private void HwInfos_HwInfoChanged(DalveTra.MeCom.TEC.HwInfoProvider.HwInfo info) {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => {
                    this.dropDownTargetSource.OptionItems[2].IsSelectable = info.HrLrMeas.HrChPresent[2];
                    this.dropDownTargetSource.OptionItems[4].IsSelectable = info.HrLrMeas.LrChPresent[2];
                    this.dropDownTargetSource.OptionItems[5].IsSelectable = info.HrLrMeas.LrChPresent[3];
                    this.dropDownTargetSource.OptionItems[6].IsSelectable = info.HrLrMeas.LrChPresent[4];
                    
                    this.dropDownObjectSource.OptionItems[1].IsSelectable = info.HrLrMeas.HrChPresent[2];
                    this.dropDownObjectSource.OptionItems[3].IsSelectable = info.HrLrMeas.LrChPresent[2];
                    this.dropDownObjectSource.OptionItems[4].IsSelectable = info.HrLrMeas.LrChPresent[3];
                    this.dropDownObjectSource.OptionItems[5].IsSelectable = info.HrLrMeas.LrChPresent[4];
                    
                    this.dropDownSinkSource.OptionItems[1].IsSelectable = info.HrLrMeas.HrChPresent[2];
                    this.dropDownSinkSource.OptionItems[3].IsSelectable = info.HrLrMeas.LrChPresent[2];
                    this.dropDownSinkSource.OptionItems[4].IsSelectable = info.HrLrMeas.LrChPresent[3];
                    this.dropDownSinkSource.OptionItems[5].IsSelectable = info.HrLrMeas.LrChPresent[4];
                }));
        }
        
        #endregion
        
        #region Events & Handlers
        
        private void btnCloseWindow_Click(object sender, RoutedEventArgs e) {
            this.Hide();
        }
        #endregion
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.6.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/TEC-Configuration-Software;component/view/tec/popups/tecchannelconfigpopup.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\view\TEC\Popups\TecChannelConfigPopup.xaml"
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "10.0.6.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.parent = ((DalveTra.CoSoG2.TEC.TecChannelConfigPopup)(target));
            return;
            case 2:
            
            #line 18 "..\..\..\..\view\TEC\Popups\TecChannelConfigPopup.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.btnCloseWindow_Click);
            
            #line default
            #line hidden
            return;
            case 3:
            this.dropDownTargetSource = ((DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption)(target));
            return;
            case 4:
            this.dropDownObjectSource = ((DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption)(target));
            return;
            case 5:
            this.dropDownSinkSource = ((DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption)(target));
            return;
            case 6:
            this.numSinkFixedTemp = ((DalveTra.CoSoG2.ComControls.BasicPar.Number)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
