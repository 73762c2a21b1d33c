/*
 * Work run against the UI application when an external event fires, together with its name.
 */
#region Namespaces


#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IExternalEventHandler
    {
        void Execute(IUIApplication app);
        string GetName();
    }
}
