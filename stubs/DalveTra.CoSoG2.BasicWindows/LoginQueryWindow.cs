// Stand-in for the framework's login window: asks for a password.
using System.Windows;
using System.Windows.Controls;

namespace DalveTra.CoSoG2.BasicWindows
{
    public class LoginQueryWindow : Window
    {
        private readonly TextBlock instruction = new() { Margin = new Thickness(0, 0, 0, 8) };
        private readonly PasswordBox password = new() { MinWidth = 220 };

        public LoginQueryWindow()
        {
            Title = "Login";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            ok.Click += (_, _) => DialogResult = true;
            var buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 10, 0, 0),
                Children = { ok, new Button { Content = "Cancel", IsCancel = true, MinWidth = 75 } }
            };
            Content = new StackPanel { Margin = new Thickness(12), Children = { instruction, password, buttons } };
            Loaded += (_, _) => password.Focus();
        }

        public string Instruction
        {
            get => instruction.Text;
            set => instruction.Text = value;
        }

        /// <summary>The entered password.</summary>
        public string ResultText => password.Password;
    }
}
