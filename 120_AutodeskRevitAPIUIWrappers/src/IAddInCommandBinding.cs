/*
 * Exposes the availability-query and executed events of an add-in command binding as wrapper
 * events.
 */
using Autodesk.Revit.APIUI.Wrappers.Events;

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IAddInCommandBinding : IRevitAdapter
    {
        event System.EventHandler<ICanExecuteEventArgs> CanExecute;
        event System.EventHandler<IExecutedEventArgs> Executed;
     }
}
