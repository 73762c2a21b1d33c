using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace OrderData.Commands
{
    /// <summary>
    /// A selection filter can allow Revit API's PickObject method to only pick subelements. 
    /// The filtering is based upon the input element's Id.
    /// </summary>
    internal class TargetElementSubelementFilter : ISelectionFilter
    {
        private readonly ElementId _targetElementId;

        /// <summary>
        /// Construct the filter.
        /// </summary>
        /// <param name="targetElementId">Allows picking subelements of the target element only</param>
        public TargetElementSubelementFilter(ElementId targetElementId)
        {
            _targetElementId = targetElementId;
        }

        /// <summary>
        /// Element filter.
        /// </summary>
        /// <param name="elem">The element.</param>
        /// <returns>Returns true if elem.ElementId matches targetElementId</returns>
        public bool AllowElement(Element elem)
        {
            // Only the target element passes the element stage, so hovering over other elements
            // never highlights them.
            return (elem != null) && elem.Id == _targetElementId;
        }

        /// <summary>
        /// Subelement filter.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="position">The position.</param>
        /// <returns>Otherwise true if the reference is a subelement.</returns>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // Any subelement reference is accepted here, whatever its element; the element stage
            // is what limits picking to the target.
            return (reference != null) && reference.ElementReferenceType == ElementReferenceType.REFERENCE_TYPE_SUBELEMENT;
        }
    }
}
