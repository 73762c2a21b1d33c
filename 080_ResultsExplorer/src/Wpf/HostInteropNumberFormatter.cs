/*
 * Declares two plain data holders: one pairs a type id string with an array of doubles, the other
 * holds a Revit document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;

namespace ResultsExplorer.Wpf
{
    class HostInteropNumberFormatterData
    {
        public string TypeId { get; set; }
        public double[] Values { get; set; }
    }

    class HostInteropNumberFormatter
    {
        public Autodesk.Revit.DB.Document Document { get; set; }


        private void dummy()
        {
        }
    }
}
