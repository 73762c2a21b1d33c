/*
 * Declares startup and shutdown hooks, each reporting a wrapped Revit Result.
 */
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support
{
    public interface IExternalApplicationAdapter
    {
        Result OnStartup();

        Result OnShutdown();
    }
}
