/*
 * Decides during picking whether an element, or a reference at a point, can be selected.
 */
#region Namespaces

using Autodesk.Revit.API.Wrappers.DB;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Selection
{
    public interface ISelectionFilter
    {
        bool AllowElement(IElement elem);
        bool AllowReference(IReference reference, IXYZ position);
    }
}
