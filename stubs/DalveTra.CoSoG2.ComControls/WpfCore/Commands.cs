// Stand-in for the framework's relay command: an ICommand that runs the given action.
using System;
using System.Windows.Input;

namespace DalveTra.WpfCore.Commands
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;

        public RelayCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute(parameter);
    }
}
