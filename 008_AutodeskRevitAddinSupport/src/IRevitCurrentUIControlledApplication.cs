/*
 * Holds one IUIControlledApplication so it can be pushed onto a controlled-application context.
 */
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitCurrentUIControlledApplication
    {
        IUIControlledApplication ControlledApplication { get; }
    }
}
