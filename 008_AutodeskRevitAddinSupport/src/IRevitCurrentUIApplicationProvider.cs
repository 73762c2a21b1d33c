/*
 * Exposes the current wrapped IUIApplication through a single read-only property.
 */
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitCurrentUIApplicationProvider
    {
        IUIApplication Current { get; }
    }
}
