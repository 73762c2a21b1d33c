// Stands in for the coordination-model reader: NavisworksHandleExtensions, whether an element is one of the reader's handles (never here).
using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModel.Navisworks.Application
{
    public static class NavisworksHandleExtensions
    {
        public static bool IsANavisworksServerHandle(this ElementId id, Document document) => false;
    }
}
