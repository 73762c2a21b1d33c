/*
 * Declares a bridge that lets view-model code raise a ShowWindow event and get a modal result back
 * from whatever view handles it.
 */
using System;

namespace Autodesk.Revit.Addin.Support.ViewModel
{
    public interface IModalWindowBridge<TEventArgs, out TResult>
        where TEventArgs : ModalWindowBridgeEventArgs<TResult>
    {
        TResult RaiseShowWindow();

        event EventHandler<TEventArgs> ShowWindow;
    }
}
