// Stand-in for the IFC exporter library: a placeholder for the namespace Revit.IFC.Common.Extensions, which callers import.
namespace Revit.IFC.Common.Extensions
{
    internal static class NamespaceAnchor
    {
    }
}
