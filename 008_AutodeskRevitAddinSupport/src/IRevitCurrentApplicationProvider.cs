/*
 * Exposes the current wrapped Revit IApplication through a single read-only property.
 */
using Autodesk.Revit.API.Wrappers.ApplicationServices;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitCurrentApplicationProvider
    {
        IApplication Current { get; }
    }
}
