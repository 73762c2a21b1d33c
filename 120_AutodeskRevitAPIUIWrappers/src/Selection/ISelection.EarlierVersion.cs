/*
 * Replaces the selected element ids, or prompts for one picked object of a given kind, optionally
 * filtered. The Try variants return success as a bool and give the reference through an out
 * parameter.
 */
#region Namespaces

using System.Collections.Generic;
using Autodesk.Revit.API.Wrappers.DB;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Selection
{
    public interface ISelection
    {
        void SetElementIds(ICollection<IElementId> elementIds);

        IReference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt);
        IReference PickObject(ObjectType objectType, string statusPrompt);
        bool TryPickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt, out IReference reference);
        bool TryPickObject(ObjectType objectType, string statusPrompt, out IReference reference);
    }
}
