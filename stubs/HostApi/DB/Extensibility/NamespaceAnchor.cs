// Stand-in for the CAD host's data-model API: the namespace Autodesk.Revit.DB.Extensibility, which add-in files import but use nothing from.
namespace Autodesk.Revit.DB.Extensibility
{
    internal static class NamespaceAnchor
    {
    }
}
