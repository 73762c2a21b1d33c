/*
 * Declares the FabricationPartBrowserOperation enum, which names no values.
 */
namespace Autodesk.Revit.UI.Events
{
    public enum FabricationPartBrowserOperation
    {
    }
}
