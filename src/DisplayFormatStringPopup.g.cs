using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
 using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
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
namespace DalveTra.CoSoG2.TEC {
    /// <summary>
    /// DisplayFormatStringPopup
    /// </summary>
    public class DisplayFormatStringPopup : System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Button btnShowDisplayFormatPopup;
        
        internal System.Windows.Controls.Primitives.Popup popup;
        
        internal System.Windows.Controls.StackPanel ContentPanel;
        
        internal System.Windows.Controls.DataGrid dgExamples;
        
        internal System.Windows.Controls.DataGrid dgSyntaxes;
        
        private bool _contentLoaded;
        
        public DisplayFormatStringPopup() {
            this.InitializeComponent();
            
            List<FormatStringExample> examples = new List<FormatStringExample>() {
                new FormatStringExample() {ExampleName = "CH1 Object Temperature: Object", FormatString = "{1000;1;3;6}°C", Result = "Text shown on display: 22.132°C"},
                new FormatStringExample() {ExampleName = "CH2 Object Temperature: Object", FormatString = "{1000;2;3;6;1;F}°F", Result = "Text shown on display: 68.003°F"},    
                new FormatStringExample() {ExampleName = "CH1 Target Temperature: Nominal", FormatString = "{1010;1;2;5;1;K} K", Result = "Text shown on display: 288.15 K"},
                new FormatStringExample() {ExampleName = "TEC Error Message", FormatString = "{ERRMSG}", Result = "Display shows description of current Error"},
                new FormatStringExample() {ExampleName = "TEC Error Information", FormatString = "{ERRINF}", Result = "Display shows Error Number, Error Instance and Error Parameter"}      
            };
            dgExamples.ItemsSource = examples;
            
            List<ParameterSyntax> syntax = new List<ParameterSyntax>() { 
                new ParameterSyntax() {Field = "Parameter ID", ValueRange = "0 - 65535", Description = "Parameter ID"}, 
                new ParameterSyntax() {Field = "Instance", ValueRange = "1 - 255",  Description = "Instance, Instance = 1 for Channel 1 and = 2 for Channel 2"}, 
                new ParameterSyntax() {Field = "Fractional Digits", ValueRange = "0 - 6",  Description = "Number of digits that will be shown after the decimal point"}, 
                new ParameterSyntax() {Field = "Number of Digits", ValueRange = "0 - 13",  Description = "Total number of digits that will be shown"}, 
                new ParameterSyntax() {Field = "Argument Type", ValueRange = "0 - 1",  Description = "Optional argument type, Type 1 = Temp Format"}, 
                new ParameterSyntax() {Field = "Argument ID", ValueRange = "Temp Format: C = Celsius (Default), F = Fahrenheit, K = Kelvin",  Description = "Argument ID used in combination with Argument Type"}, 
            };
            dgSyntaxes.ItemsSource = syntax;
            
            
            Thumb thumb = new Thumb() { Width = 0, Height = 0 };
            ContentPanel.Children.Add(thumb);
            
            popup.MouseDown += delegate(object sender, MouseButtonEventArgs e) {
                if(e.ChangedButton != MouseButton.Left)
                    e.Handled = true;
                else
                    thumb.RaiseEvent(e);
            };
            
            thumb.DragDelta += delegate(object sender, DragDeltaEventArgs e) {
                popup.HorizontalOffset += e.HorizontalChange;
                popup.VerticalOffset += e.VerticalChange;
            };
        }
        
        private void btnCloseWindow_Click(object sender, RoutedEventArgs e) {
            this.popup.IsOpen = false;
        }
        
        private void btnShowDisplayFormatPopup_Click(object sender, RoutedEventArgs e) {
            this.popup.IsOpen = !this.popup.IsOpen;
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject())) {
                Window.GetWindow(this).Deactivated += delegate(object i, EventArgs args) {
                    this.popup.IsOpen = false;
                };
            }
        }
        
        internal class FormatStringExample {
            
            public string ExampleName { get; set; }
            
            public string FormatString { get; set; }
            
            public string Result { get; set; }
        }
        
        internal class ParameterSyntax {
            public string Field { get; set; }
            public string ValueRange { get; set; }
            public string Description { get; set; }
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
            System.Uri resourceLocater = new System.Uri("/TEC-Configuration-Software;component/view/tec/popups/displayformatstringpopup.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\view\TEC\Popups\DisplayFormatStringPopup.xaml"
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
            this.Loaded += new System.Windows.RoutedEventHandler(this.UserControl_Loaded);
            return;
            case 2:
            this.btnShowDisplayFormatPopup = ((System.Windows.Controls.Button)(target));
            
            #line 8 "..\..\..\..\view\TEC\Popups\DisplayFormatStringPopup.xaml"
            this.btnShowDisplayFormatPopup.Click += new System.Windows.RoutedEventHandler(this.btnShowDisplayFormatPopup_Click);
            
            #line default
            #line hidden
            return;
            case 3:
            this.popup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 4:
            this.ContentPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 5:
            
            #line 16 "..\..\..\..\view\TEC\Popups\DisplayFormatStringPopup.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.btnCloseWindow_Click);
            
            #line default
            #line hidden
            return;
            case 6:
            this.dgExamples = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 7:
            this.dgSyntaxes = ((System.Windows.Controls.DataGrid)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
