using System;
using System.Windows.Input;

namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// A command that hands its parameter to a handler. It can always execute.
    /// </summary>
    internal class DelegateCommandToHandler : ICommand
    {
        private readonly Action<object> _handler;

        /// <summary>
        /// Creates the command on its handler.
        /// </summary>
        public DelegateCommandToHandler(Action<object> handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// Raised when WPF asks the commands to requery their state.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Calls the handler with the command parameter.
        /// </summary>
        public void Execute(object parameter)
        {
            _handler(parameter);
        }
    }
}
