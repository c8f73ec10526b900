// Stand-in for the framework's connection criteria window: edits the current connector's live criteria.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DalveTra.CoSoG2.InterfaceManager;

namespace DalveTra.CoSoG2.BasicWindows
{
    public class ConnectionCriteriaWindow : WindowBase
    {
        private readonly Grid grid = new() { Margin = new Thickness(12) };

        public ConnectionCriteriaWindow()
        {
            Title = "Connection Criteria";
            SizeToContent = SizeToContent.WidthAndHeight;
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { MinWidth = 180 });
            ConnectionCriteria criteria = Connector.Current.LiveConnectionCriteria;
            AddRow("Use FTDI", new CheckBox(), CheckBox.IsCheckedProperty, criteria.Ftdi, nameof(FtdiCriteria.Use));
            AddRow("Try connecting", new CheckBox(), CheckBox.IsCheckedProperty, criteria.Ftdi, nameof(FtdiCriteria.TryConnecting));
            AddRow("Device identification", new TextBox(), TextBox.TextProperty, criteria.General, nameof(GeneralCriteria.DeviceIdentification));
            AddRow("Branch ID", new TextBox(), TextBox.TextProperty, criteria.General, nameof(GeneralCriteria.BranchId));
            Content = grid;
        }

        private void AddRow(string caption, FrameworkElement editor, DependencyProperty property, object source, string path)
        {
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition());
            var label = new TextBlock { Text = caption, Margin = new Thickness(0, 3, 10, 3), VerticalAlignment = VerticalAlignment.Center };
            editor.Margin = new Thickness(0, 3, 0, 3);
            editor.VerticalAlignment = VerticalAlignment.Center;
            editor.SetBinding(property, new Binding(path) { Source = source, Mode = BindingMode.TwoWay });
            Grid.SetRow(label, row);
            Grid.SetRow(editor, row);
            Grid.SetColumn(editor, 1);
            grid.Children.Add(label);
            grid.Children.Add(editor);
        }
    }
}
