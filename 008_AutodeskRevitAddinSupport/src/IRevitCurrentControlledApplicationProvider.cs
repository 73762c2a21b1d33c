/*
 * Exposes the current wrapped IControlledApplication through a single read-only property.
 */
using Autodesk.Revit.API.Wrappers.ApplicationServices;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitCurrentControlledApplicationProvider
    {
        IControlledApplication Current { get; }
    }
}
