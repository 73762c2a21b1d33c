using System.Collections.Generic;

namespace Autodesk.Revit.Addin.ExportViewSelector
{
    /// <summary>
    /// A static class that holds some utilities
    /// </summary>
    public static class ExportViewUtility
    {
        /// <summary>
        /// Vendor ID
        /// </summary>
        public static string VendorId
        {
            get
            {
                // This must match the vendor id registered for the add-in, or the schema write
                // access level rejects writes.
                return "JALRANIX";
            }
        }

        /// <summary>
        /// Get a list of ViewSheetSet in the document
        /// </summary>
        public static List<Autodesk.Revit.DB.ViewSheetSet> GetViewSheetSetList(Autodesk.Revit.DB.Document doc)
        {
            // Always returns a list, empty for a null document or when no sheet sets exist, in
            // collector order.
            List<Autodesk.Revit.DB.ViewSheetSet> res = new List<Autodesk.Revit.DB.ViewSheetSet>();
            if (doc == null)
            {
                return res;
            }

            // Get all viewsheetset instances
            Autodesk.Revit.DB.FilteredElementCollector viewsheetsetCollector = new Autodesk.Revit.DB.FilteredElementCollector(doc);

            // OfClass filters on the element type; the cast below still skips any result that is
            // not a ViewSheetSet.
            var elementIterator = viewsheetsetCollector.OfClass(typeof(DB.ViewSheetSet)).GetElementIterator();
            while (elementIterator.MoveNext())
            {
                Autodesk.Revit.DB.ViewSheetSet selectedCurrent = elementIterator.Current as Autodesk.Revit.DB.ViewSheetSet;
                if (selectedCurrent != null)
                {
                    res.Add(selectedCurrent);
                }
            }

            return res;
        }
    }
}
