/*
 * Gives an external command access to the wrapped UI application.
 */
#region Namespaces

#endregion

namespace Autodesk.Revit.APIUI.Wrappers
{
    public interface IExternalCommandData : IRevitAdapter
    {
        IUIApplication Application { get; }
    }
}
