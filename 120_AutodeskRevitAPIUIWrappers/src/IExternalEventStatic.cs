/*
 * Creates an external event bound to the given handler.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IExternalEventStatic
    {
        IExternalEvent Create(IExternalEventHandler handler);
    }
}
