// Stand-in for the IFC exporter library: a placeholder for the namespace Revit.IFC.Export.Exporter.PropertySet, which callers import.
namespace Revit.IFC.Export.Exporter.PropertySet
{
    internal static class NamespaceAnchor
    {
    }
}
