// Stand-in for the CAD host's API: the Autodesk.Revit.UI.Selection namespace for database-level add-ins that import it but use nothing from it; one placeholder type.
namespace Autodesk.Revit.UI.Selection
{
    internal static class DbNamespaceAnchor
    {
    }
}
