/*
 * Selection filter that accepts only DirectShape elements and never accepts references.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;


namespace Autodesk.LightboxUI.Filters
{
    class ExternalDataInstanceSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // The type test also accepts classes derived from DirectShape.
            if (elem is DirectShape)
                return true;

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }


}
