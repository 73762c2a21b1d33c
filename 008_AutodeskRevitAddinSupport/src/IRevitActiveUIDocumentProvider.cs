/*
 * Exposes the currently active IUIDocument through a single read-only property.
 */
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitActiveUIDocumentProvider
    {
        IUIDocument Active { get; }
    }
}
