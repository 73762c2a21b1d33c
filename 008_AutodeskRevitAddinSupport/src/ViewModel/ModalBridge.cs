/*
 * A view model calls RaiseShowWindow with event arguments. A view subscribed to ShowWindow opens
 * the modal window, sets Handled and fills ModalResult, and the bridge then returns that result.
 * Subclasses build the arguments in their RaiseShowWindow override.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Addin.Support.ViewModel
{
    [ExcludeFromCodeCoverage(Justification = "Tested with wrapper elsewhere")]
    public abstract class ModalBridge<TEventArgs, TResult>
        : IModalWindowBridge<TEventArgs, TResult>
        where TEventArgs : ModalWindowBridgeEventArgs<TResult>
    {
        public event EventHandler<TEventArgs> ShowWindow;

        public abstract TResult RaiseShowWindow();

        /// <summary>
        /// The event is raised synchronously, so ModalResult is read only after every handler has
        /// returned. Having no subscriber, or having subscribers that leave Handled false, both
        /// throw InvalidOperationException.
        /// </summary>
        protected TResult RaiseShowWindow(TEventArgs args)
        {
            if (ShowWindow == null)
            {
                throw new InvalidOperationException("Failed to correctly set up folder selector view bridge eventing");
            }

            ShowWindow(this, args);
            if (!args.Handled)
            {
                throw new InvalidOperationException("Failed to correctly set up folder selector view bridge weak eventing");
            }

            return args.ModalResult;
        }
    }
}
