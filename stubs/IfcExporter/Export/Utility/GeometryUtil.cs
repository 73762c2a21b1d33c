// Stand-in for the IFC exporter library: GeometryUtil (the member called).
using Autodesk.Revit.DB;

namespace Revit.IFC.Export.Utility
{
    public static class GeometryUtil
    {
        /// <summary>Whether cuts or joins changed the element's geometry from its family's.</summary>
        public static bool HasRevitModifiedGeometry(Element element) => element is FamilyInstance instance && instance.HasModifiedGeometry();
    }
}
