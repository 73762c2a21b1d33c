// Stand-in for the IFC exporter library: SpaceBoundingElementUtil (the member called; plain: no spaces are exported here).
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public static class SpaceBoundingElementUtil
    {
        public static void RegisterSpaceBoundingElementHandle(ExporterIFC exporterIFC, IFCAnyHandle elementHandle, ElementId elementId, ElementId levelId)
        {
        }
    }
}
