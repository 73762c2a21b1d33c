/*
 * Holds one IUIApplication so it can be pushed onto an application context.
 */
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitCurrentUIApplication
    {
        IUIApplication Application { get; }
    }
}
