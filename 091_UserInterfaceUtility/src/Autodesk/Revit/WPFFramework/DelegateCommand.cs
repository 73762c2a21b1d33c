/*
 * Adapts delegates to WPF's ICommand: Execute forwards the parameter to the stored action,
 * CanExecute forwards it to the optional predicate, and RaiseCanExecuteChanged tells bound
 * controls to query CanExecute again.
 */
using System;
using System.Windows.Input;

namespace Autodesk.Revit.WPFFramework
{
    public class DelegateCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        public event EventHandler CanExecuteChanged;

        public DelegateCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // Without a predicate, the command reports itself executable for every parameter.
            if (_canExecute == null)
            {
                return true;
            }

            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            // With no subscribers, raising the event does nothing.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
