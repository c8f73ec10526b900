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
    /// FanChannelConfigPopup
    /// </summary>
    public class FanChannelConfigPopup : System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector, INotifyPropertyChanged {
        protected DalveTra.Core.PropHelper.NotifyProperty Props;        
        
        internal DalveTra.CoSoG2.TEC.FanChannelConfigPopup parent;

        
        #line 17 "..\..\..\..\view\TEC\Popups\FanChannelConfigPopup.xaml"
        public DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption dropDownActTempSource;

        
        #line default
        #line hidden

        
        #line 22 "..\..\..\..\view\TEC\Popups\FanChannelConfigPopup.xaml"
        internal DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption dropDownAmbientSource;

        
        #line default
        #line hidden

        private bool _contentLoaded;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        
        public Visibility VisibilityMode {
            get { return Props.Get(Visibility.Hidden); }
            set { Props.Set(value); }
        }

        public byte ChannelNr { get; set; }
        
        public FanChannelConfigPopup(byte channelNr, double positionTop) {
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
                    this.dropDownActTempSource.OptionItems[1].IsSelectable = info.HrLrMeas.HrChPresent[2];
                    this.dropDownActTempSource.OptionItems[3].IsSelectable = info.HrLrMeas.LrChPresent[2];
                    this.dropDownActTempSource.OptionItems[4].IsSelectable = info.HrLrMeas.LrChPresent[3];
                    this.dropDownActTempSource.OptionItems[5].IsSelectable = info.HrLrMeas.LrChPresent[4];
                    
                    this.dropDownAmbientSource.OptionItems[1].IsSelectable = info.HrLrMeas.HrChPresent[2];
                    this.dropDownAmbientSource.OptionItems[3].IsSelectable = info.HrLrMeas.LrChPresent[2];
                    this.dropDownAmbientSource.OptionItems[4].IsSelectable = info.HrLrMeas.LrChPresent[3];
                    this.dropDownAmbientSource.OptionItems[5].IsSelectable = info.HrLrMeas.LrChPresent[4];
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
            System.Uri resourceLocater = new System.Uri("/TEC-Configuration-Software;component/view/tec/popups/fanchannelconfigpopup.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\view\TEC\Popups\FanChannelConfigPopup.xaml"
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
            this.parent = ((DalveTra.CoSoG2.TEC.FanChannelConfigPopup)(target));
            return;
            case 2:
            
            #line 15 "..\..\..\..\view\TEC\Popups\FanChannelConfigPopup.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.btnCloseWindow_Click);
            
            #line default
            #line hidden
            return;
            case 3:
            this.dropDownActTempSource = ((DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption)(target));
            return;
            case 4:
            this.dropDownAmbientSource = ((DalveTra.CoSoG2.ComControls.BasicPar.Option.DropDownOption)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
