/*
 * Selection filter that rejects any element for which ExternalDataTypeUtils reports an external
 * data type and accepts all others. It never accepts references. ValidSelection applies the same
 * test to a reference that was already picked.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.CoordinationModelDB;

namespace Autodesk.LightboxUI.Filters
{
    class TargetElementSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (null != elem)
            {
                // check if element is not already linked in (ExternalDataType != null)
                ExternalDataType typeOfRevitElementLinkError = ExternalDataTypeUtils.GetExternalDataType(elem.Document, elem.Id);
                if (typeOfRevitElementLinkError != null)
                {
                    return false;
                }
            }
            // A null element is accepted, because the check runs only for non-null elements.
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        /// <summary>
        /// refElement must not be null, since its ElementId is read directly; doc is passed in
        /// because a reference carries no document.
        /// </summary>
        public bool ValidSelection(Document doc, Reference refElement)
        {
            // check if element is not already linked in (ExternalDataType != null)
            ExternalDataType typeOfRevitElementLinkError = ExternalDataTypeUtils.GetExternalDataType(doc, refElement.ElementId);
            if (typeOfRevitElementLinkError != null)
            {
                return false;
            }
            return true;
        }
    }
}
