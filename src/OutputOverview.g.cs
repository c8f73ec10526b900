using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
 using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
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
    /// OutputOverview
    /// </summary>
    public class OutputOverview : System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector, INotifyPropertyChanged {
        protected DalveTra.Core.PropHelper.NotifyProperty Props;        
        
        internal DalveTra.CoSoG2.TEC.OutputOverview parent;

        internal System.Windows.Controls.StackPanel panelModes;
        
        private bool _contentLoaded;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };
        
        private BipolarMode bipolarModeCh1 = new BipolarMode() { ChannelNr = 1 };
        private BipolarMode bipolarModeCh2 = new BipolarMode() { ChannelNr = 2 };
        
        private UnipolarMode unipolarModeCh1 = new UnipolarMode() { ChannelNr = 1 };
        private UnipolarMode unipolarModeCh2 = new UnipolarMode() { ChannelNr = 2, OutputSign= '-'};
        private UnipolarMode unipolarModeCh3 = new UnipolarMode() { ChannelNr = 3, OutputNr = 2 };
        private UnipolarMode unipolarModeCh4 = new UnipolarMode() { ChannelNr = 4, OutputNr = 2, OutputSign= '-'};
        
        private ParallelBipolarCommonMode parallelBipolarCommonMode = new ParallelBipolarCommonMode();
        private ParallelBipolarIndividualMode parallelBipolarIndividualMode = new ParallelBipolarIndividualMode();
        
        
        
        private HwInfoProvider.HwInfo hwInfo;
        private int selectedOperatingModeIndex;
        
        public OutputOverview() {
            Props = new DalveTra.Core.PropHelper.NotifyProperty(this);
            this.InitializeComponent();
            
            this.panelModes.Children.Add(bipolarModeCh1);
            this.panelModes.Children.Add(bipolarModeCh2);
            
            this.panelModes.Children.Add(unipolarModeCh1);
            this.panelModes.Children.Add(unipolarModeCh2);
            this.panelModes.Children.Add(unipolarModeCh3);
            this.panelModes.Children.Add(unipolarModeCh4);
            
            this.panelModes.Children.Add(parallelBipolarCommonMode);
            this.panelModes.Children.Add(parallelBipolarIndividualMode);
            
            for (int i = 2; i < 8; i++) {
                this.panelModes.Children[i].Visibility = Visibility.Hidden;
            }
            
            GlobalSettings.HwInfos.HwInfoChanged += HwInfos_HwInfoChanged;
        }
        
        #region Events
        
        public void OperatingMode_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            this.selectedOperatingModeIndex = (sender as ComboBox).SelectedIndex;
            UpdateViewType();
        }
        
        #endregion
        
        public void AdjustGuiOnThermalModelChanged(byte channelNr, ThermalModelEnum thermalModel, OutputStageInputSelectionEnum outputStageInputSelection) {
            foreach (var item in GetOperatingModeBases(channelNr)) {
                item.AdjustGuiOnThermalModelChanged(thermalModel,outputStageInputSelection);
            }
        }

        private List<OperatingModeBase> GetOperatingModeBases(byte channelNr) {
            var bases = new List<OperatingModeBase>();
            switch (channelNr) {
                case 1:
                    bases.Add(this.bipolarModeCh1);
                    bases.Add(this.unipolarModeCh1);
                    bases.Add(this.parallelBipolarCommonMode);
                    bases.Add(this.parallelBipolarIndividualMode);
                    break;
                case 2:
                    bases.Add(this.bipolarModeCh2);
                    bases.Add(this.unipolarModeCh2);
                    break;
                case 3:
                    bases.Add(this.unipolarModeCh3);
                    break;
                case 4:
                    bases.Add(this.unipolarModeCh4);
                    break;
                default:
                    throw new ArgumentException("Unknown channel");
            }
            return bases;
        }

        private void HwInfos_HwInfoChanged(HwInfoProvider.HwInfo info) {
            this.hwInfo = info;
            UpdateViewType();
        }
        
        private void UpdateViewType() {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => {
                panelModes.Children.Clear();
                switch (selectedOperatingModeIndex) {
                    case 0:
                        panelModes.Children.Add(bipolarModeCh1);
                        if (hwInfo == null || hwInfo.IsDoubleBipolar) {
                            panelModes.Children.Add(bipolarModeCh2);
                        }
                        break;
                    case 1:
                        panelModes.Children.Add(parallelBipolarIndividualMode);
                        break;
                    case 2:
                        panelModes.Children.Add(parallelBipolarCommonMode);
                        break;
                    case 3:
                    case 5:
                        unipolarModeCh2.OutputNr = 1;
                        unipolarModeCh2.OutputSign = '-';
                        unipolarModeCh3.OutputNr = 2;
                        unipolarModeCh3.OutputSign = '+'; 
                        panelModes.Children.Add(unipolarModeCh1);
                        panelModes.Children.Add(unipolarModeCh2);
                        if (hwInfo == null || hwInfo.IsDoubleBipolar) {
                            panelModes.Children.Add(unipolarModeCh3);
                            panelModes.Children.Add(unipolarModeCh4);
                        }
                        break;
                    case 4:
                        unipolarModeCh2.OutputNr = 2;
                        unipolarModeCh2.OutputSign = '+';
                        unipolarModeCh3.OutputNr = 2;
                        unipolarModeCh3.OutputSign = '-';
                        panelModes.Children.Add(bipolarModeCh1);
                        panelModes.Children.Add(unipolarModeCh2);
                        panelModes.Children.Add(unipolarModeCh3);
                        break;
                }
                
                foreach (UserControl item in panelModes.Children)
                {
                    item.Visibility = Visibility.Visible;
                }
            }));
        }        

        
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
            System.Uri resourceLocater = new System.Uri("/TEC-Configuration-Software;component/view/tec/outputoverview.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\view\TEC\OutputOverview.xaml"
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
            this.parent = ((DalveTra.CoSoG2.TEC.OutputOverview)(target));
            return;
            case 2:
            this.panelModes = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
