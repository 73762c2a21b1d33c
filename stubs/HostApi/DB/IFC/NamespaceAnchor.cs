// Stand-in for the CAD host's data-model API: a placeholder for the namespace Autodesk.Revit.DB.IFC, which parts import.
namespace Autodesk.Revit.DB.IFC
{
    internal static class NamespaceAnchor
    {
    }
}
