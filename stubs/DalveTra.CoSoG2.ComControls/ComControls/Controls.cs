// Stand-in for the framework's parameter controls and buttons.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using DalveTra.Core.PropHelper;

namespace DalveTra.CoSoG2.ComControls.BasicPar
{
    /// <summary>A number or text parameter: shows the device value, writes the entered one on Enter.</summary>
    public class Number : ComControlBase
    {
        private readonly CheckBox showInGraph = new() { Content = "Show in Graph" };
        private readonly TextBlock parameterText = new();
        private bool editing;

        public Number()
        {
            TxtInput = new TextBox { MinWidth = 90 };
            TxtInput.PreviewKeyDown += TxtInput_PreviewKeyDown;
            TxtInput.LostKeyboardFocus += (_, _) =>
            {
                // A value typed but not written with Enter gives way to the device value again.
                editing = false;
                if (Par?.Value != null)
                    ShowValue(Par.Value);
            };
            ValueElement = TxtInput;

            // The parameter's tool tip window: its id and the "Show in Graph" check.
            var toolTipWindow = new Popup
            {
                PlacementTarget = TxtInput,
                StaysOpen = false,
                Child = new Border
                {
                    Background = SystemColors.InfoBrush,
                    BorderBrush = SystemColors.ActiveBorderBrush,
                    BorderThickness = new Thickness(1),
                    Padding = new Thickness(5),
                    Child = new StackPanel { Children = { parameterText, showInGraph } }
                }
            };
            showInGraph.Click += (_, _) =>
            {
                if (Par != null)
                    Par.ShowInGraph = showInGraph.IsChecked == true;
            };
            TxtInput.ToolTip = "Right-click for the parameter's tool tip window";
            TxtInput.MouseRightButtonUp += (_, e) =>
            {
                parameterText.Text = $"Parameter {MeParID}.{MeParInst}";
                showInGraph.IsChecked = Par?.ShowInGraph == true;
                showInGraph.IsEnabled = Par != null;
                toolTipWindow.IsOpen = true;
                e.Handled = true;
            };
        }

        public TextBox TxtInput { get; }

        /// <summary>The device value, 0 while it is unknown.</summary>
        public double GetActualValue() => Par?.Value is double value ? value : 0;

        protected override void ShowValue(object value)
        {
            if (editing)
                return;
            TxtInput.Text = value is double number ? number.ToString("0.######", CultureInfo.CurrentCulture) : Convert.ToString(value);
        }

        private void TxtInput_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                editing = false;
                if (Par?.Value is string)
                    WriteValue(TxtInput.Text);
                else if (double.TryParse(TxtInput.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double number))
                    WriteValue(number);
                else
                    WriteValue(Par?.Value);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                editing = false;
                if (Par?.Value != null)
                    ShowValue(Par.Value);
            }
            else
            {
                editing = true;
            }
        }
    }

    /// <summary>Writes 1 to its parameter when clicked; its caption is the button's text.</summary>
    public class CommandButton : ComControlBase
    {
        public CommandButton()
        {
            var button = new Button { MinWidth = 60, Padding = new Thickness(5, 1, 5, 1) };
            button.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Caption)) { Source = this });
            button.Click += (_, _) => WriteValue(1.0);
            Content = button;
        }

        protected override void ShowValue(object value)
        {
        }
    }

    /// <summary>A tool button; without content it shows its tool tip text.</summary>
    public class MenuButton : Button
    {
        public MenuButton()
        {
            Margin = new Thickness(2);
            Padding = new Thickness(5, 1, 5, 1);
            Loaded += (_, _) => Content ??= ToolTip;
        }
    }

    /// <summary>The button that opens a channel's configuration popup.</summary>
    public class TrapezoidButton : MenuButton
    {
    }
}

namespace DalveTra.CoSoG2.ComControls.BasicPar.Option
{
    /// <summary>One option of a drop-down parameter: the device's number and its text.</summary>
    public class OptionItem : INotifyPropertyChanged
    {
        private bool isSelectable = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Number { get; set; }

        public string Option { get; set; }

        public bool IsSelectable
        {
            get => isSelectable;
            set
            {
                isSelectable = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelectable)));
            }
        }

        public override string ToString() => Option;
    }

    /// <summary>A parameter with named options, written when the user selects one.</summary>
    [ContentProperty(nameof(OptionItems))]
    public class DropDownOption : ComControlBase
    {
        private bool showing;

        public DropDownOption()
        {
            Combo1 = new ComboBox { MinWidth = 160, ItemsSource = OptionItems, DisplayMemberPath = nameof(OptionItem.Option) };
            var style = new Style(typeof(ComboBoxItem));
            style.Setters.Add(new Setter(IsEnabledProperty, new Binding(nameof(OptionItem.IsSelectable))));
            Combo1.ItemContainerStyle = style;
            Combo1.SelectionChanged += Combo1_SelectionChanged;
            ValueElement = Combo1;
        }

        public ComboBox Combo1 { get; }

        public ObservableCollection<OptionItem> OptionItems { get; } = new();

        protected override IList<OptionItem> Options => OptionItems;

        /// <summary>The number of the option shown, null while none is.</summary>
        public PropObservable<int?> UserSelectedNumber { get; } = new();

        protected override void ShowValue(object value)
        {
            showing = true;
            try
            {
                Combo1.SelectedItem = value is double number ? FindOption((int)number) : null;
            }
            finally
            {
                showing = false;
            }
        }

        private OptionItem FindOption(int number)
        {
            foreach (OptionItem item in OptionItems)
                if (item.Number == number)
                    return item;
            return null;
        }

        private void Combo1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = Combo1.SelectedItem as OptionItem;
            UserSelectedNumber.Value = selected?.Number;
            if (!showing && selected != null)
                WriteValue((double)selected.Number);
        }
    }

    /// <summary>An OFF/ON parameter (0 or 1).</summary>
    public class SwitchButton : ComControlBase
    {
        private static readonly OptionItem[] offOn = { new() { Number = 0, Option = "OFF" }, new() { Number = 1, Option = "ON" } };
        private readonly ToggleButton toggle = new() { MinWidth = 50, Content = "OFF" };

        public SwitchButton()
        {
            toggle.Click += (_, _) => WriteValue(toggle.IsChecked == true ? 1.0 : 0.0);
            ValueElement = toggle;
        }

        protected override IList<OptionItem> Options => offOn;

        protected override void ShowValue(object value)
        {
            toggle.IsChecked = value is double number && number != 0;
            toggle.Content = toggle.IsChecked == true ? "ON" : "OFF";
        }
    }
}
