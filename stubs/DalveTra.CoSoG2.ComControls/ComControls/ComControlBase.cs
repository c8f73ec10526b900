// Stand-in for the framework's parameter controls: each carries a parameter id and instance, shows
// the device value and writes what the user enters through the parameter layer.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DalveTra.Core.Diagnostics;
using DalveTra.CoSoG2.ComControls.BasicPar;
using DalveTra.CoSoG2.ComControls.BasicPar.Option;
using DalveTra.MeCom.Core;

namespace DalveTra.CoSoG2.ComControls
{
    public abstract class ComControlBase : UserControl
    {
        public class UpdateSiblingsEventArgs : EventArgs
        {
        }

        public static readonly DependencyProperty MeParIDProperty = DependencyProperty.Register(
            nameof(MeParID), typeof(ushort), typeof(ComControlBase), new PropertyMetadata((ushort)0, OnAddressChanged));

        public static readonly DependencyProperty MeParInstProperty = DependencyProperty.Register(
            nameof(MeParInst), typeof(byte), typeof(ComControlBase), new PropertyMetadata((byte)1, OnAddressChanged));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            nameof(Caption), typeof(string), typeof(ComControlBase), new PropertyMetadata("", OnCaptionChanged));

        /// <summary>The caption column, left out while the caption is empty.</summary>
        private readonly TextBlock caption = new() { MinWidth = 160, Margin = new Thickness(0, 0, 5, 0), VerticalAlignment = VerticalAlignment.Center, Visibility = Visibility.Collapsed };
        private readonly ContentControl valueHost = new() { VerticalAlignment = VerticalAlignment.Center };

        protected ComControlBase()
        {
            caption.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(nameof(Caption)) { Source = this });
            var panel = new DockPanel { Margin = new Thickness(2) };
            panel.Children.Add(caption);
            panel.Children.Add(valueHost);
            Content = panel;
        }

        /// <summary>Raised after each change of the shown value.</summary>
        public event EventHandler<UpdateSiblingsEventArgs> RaiseUpdateSiblings;

        public ushort MeParID
        {
            get => (ushort)GetValue(MeParIDProperty);
            set => SetValue(MeParIDProperty, value);
        }

        public byte MeParInst
        {
            get => (byte)GetValue(MeParInstProperty);
            set => SetValue(MeParInstProperty, value);
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        /// <summary>The registered parameter, null until the connector collected this control.</summary>
        public BasicParBase Par { get; private set; }

        protected UIElement ValueElement
        {
            set => valueHost.Content = value;
        }

        /// <summary>Registers this control's parameter with the parameter layer.</summary>
        public void Register()
        {
            if (Par == null && MeParID != 0)
            {
                Par = new BasicParBase(MeParID, MeParInst, string.IsNullOrEmpty(Caption) ? Name : Caption, Options);
                Par.ValueChanged += par => Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() => ShowParValue()));
            }
            if (Par != null)
                BasicParBase.Register(Par);
        }

        /// <summary>The option texts that an imported text may name, else null.</summary>
        protected virtual IList<OptionItem> Options => null;

        /// <summary>Shows the device value in the control.</summary>
        protected abstract void ShowValue(object value);

        /// <summary>Writes a value the user entered, then shows what the device holds.</summary>
        protected void WriteValue(object value)
        {
            if (Par == null || !ComInterface.QuerySet.IsReady)
            {
                ShowParValue();
                return;
            }
            try
            {
                Par.Write(value);
            }
            catch (ComCommandException ex)
            {
                TraceLog.Warn("Write {0}.{1}: {2}", MeParID, MeParInst, ex.Message);
                ShowParValue();
            }
        }

        private void ShowParValue()
        {
            if (Par?.Value == null)
                return;
            ShowValue(Par.Value);
            RaiseUpdateSiblings?.Invoke(this, new UpdateSiblingsEventArgs());
        }

        private static void OnCaptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((ComControlBase)d).caption.Visibility = string.IsNullOrEmpty((string)e.NewValue) ? Visibility.Collapsed : Visibility.Visible;

        private static void OnAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ComControlBase)d;
            if (control.Par == null)
                return;
            control.Par.MeParID = control.MeParID;
            control.Par.MeParInst = control.MeParInst;
        }
    }
}
