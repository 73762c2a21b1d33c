// Stand-in for the IFC exporter library: RepresentationUtil (the member called).
using Autodesk.Revit.DB.IFC;
using Revit.IFC.Common.Enums;

namespace Revit.IFC.Export.Utility
{
    public static class RepresentationUtil
    {
        /// <summary>Whether the product's body is a standard-case (profile along an axis) representation; plain: never.</summary>
        public static bool RepresentationForStandardCaseFromProduct(IFCExportType exportType, IFCAnyHandle product) => false;
    }
}
