using Autodesk.Revit.API.Wrappers.DB;
using System.Collections.Generic;

namespace Autodesk.Revit.APIUI.Wrappers.Selection
{
    /// <summary>
    /// A Wrapper around Autodesk.Revit.UI.Selection.Selection
    /// </summary>
    public interface ISelection : IRevitAdapter
    {
        /// <summary>
        /// Sets the selection from the given elementIds.
        /// </summary>
        /// <param name="elementIds">The elementIds to set the selection.</param>
        void SetElementIds(ICollection<IElementId> elementIds);

        /// <summary>
        /// Allows the user to pick an object of the specified type in the Active Document.
        /// </summary>
        /// <param name="objectType">The type of object that can be selected.</param>
        /// <param name="selectionFilter">The selection filter to use when picking an element from the document.</param>
        /// <param name="statusPrompt">A message to the user on how to use the selection.</param>
        /// <returns>A reference to the object that have been selected.</returns>
        IReference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt);

        /// <summary>
        /// Allows the user to pick an object of the specified type in the Active Document.
        /// </summary>
        /// <param name="objectType">The type of object that can be selected.</param>
        /// <param name="statusPrompt">A message to the user on how to use the selection.</param>
        /// <returns>A reference to the object that have been selected.</returns>
        IReference PickObject(ObjectType objectType, string statusPrompt);

        /// <summary>
        /// Allows the user to pick an object of the specified type in the Active Document.
        /// </summary>
        /// <param name="objectType">The type of object that can be selected.</param>
        /// <param name="selectionFilter">The selection filter to use when picking an element from the document.</param>
        /// <param name="statusPrompt">A message to the user on how to use the selection.</param>
        /// <param name="reference">A reference to the object that have been selected.</param>
        /// <returns>True if the user selected an object, False if the user pressed "ESC" to exit the pick operation.</returns>
        bool TryPickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt, out IReference reference);

        /// <summary>
        /// Allows the user to pick an object of the specified type in the Active Document.
        /// </summary>
        /// <param name="objectType">The type of object that can be selected.</param>
        /// <param name="statusPrompt">A message to the user on how to use the selection.</param>
        /// <param name="reference">A reference to the object that have been selected.</param>
        /// <returns>True if the user selected an object, False if the user pressed "ESC" to exit the pick operation.</returns>
        bool TryPickObject(ObjectType objectType, string statusPrompt, out IReference reference);
    }
}
