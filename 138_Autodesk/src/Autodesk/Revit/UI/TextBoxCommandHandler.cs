/*
 * Backs each ribbon text box with a command whose parameter is expected to be the RibbonTextBox
 * itself: CanExecute admits it only while enabled and visible, and Execute turns the invocation
 * into the wrapper's enter-pressed event.
 */
using System;
using Autodesk.Revit.Exceptions;
using System.Windows.Input;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
    internal class TextBoxCommandHandler : ICommand
    {
        event EventHandler _CanExecuteChanged;

        public virtual bool CanExecute(object parameter)
        {
            RibbonTextBox maybe_text_box = parameter as RibbonTextBox;
            // A null parameter or any other type disables the command.
            if (null == maybe_text_box)
            {
                return false;
            }
            bool can_execute = (maybe_text_box.IsEnabled && maybe_text_box.IsVisible);
            GC.KeepAlive(this);
            return can_execute;
        }

        public virtual void Execute(object parameter)
        {
            RibbonTextBox text_box_local = parameter as RibbonTextBox;
            if (null != text_box_local)
            {
                // Finds the wrapper that the TextBox constructor registered for this ribbon text
                // box; an unregistered one makes the dictionary indexer throw.
                TextBox.getAPIWrapperOfRibbonTextBox(text_box_local).raiseEnterPressedEvent();
            }
            GC.KeepAlive(this);
        }

        public virtual event EventHandler CanExecuteChanged
        {
            // Locking on this instance stops concurrent add and remove calls from losing a
            // handler.
            add { lock (this) { _CanExecuteChanged = (EventHandler)Delegate.Combine(_CanExecuteChanged, value); } }
            remove { lock (this) { _CanExecuteChanged = (EventHandler)Delegate.Remove(_CanExecuteChanged, value); } }
        }

        protected virtual void raise_CanExecuteChanged(object value0, System.EventArgs value1)
        {
            // Copying the delegate first stops a handler removed on another thread from nulling it
            // between the check and the call.
            EventHandler handler_copy = _CanExecuteChanged;
            if (handler_copy != null)
            {
                handler_copy(value0, value1);
            }
        }
    }    // class TextBoxCommandHandler
}
