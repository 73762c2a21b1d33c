// Stands in for the design-system library's RelayCommand: a command that runs a delegate, enabled by an optional predicate.
using System;
using System.Windows.Input;

namespace Autodesk.Weave.Wpf.Commands
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;
        private readonly Predicate<T> m_canExecute;

        public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
            m_canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => m_canExecute == null || m_canExecute((T)parameter);

        public void Execute(object parameter) => m_execute((T)parameter);

        /// <summary>Tells bound controls to ask CanExecute again.</summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
