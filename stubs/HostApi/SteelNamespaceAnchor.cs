// Stand-in for the CAD host's API: the Autodesk.Revit.DB.Steel namespace, which add-ins import but use nothing from; one placeholder type.
namespace Autodesk.Revit.DB.Steel
{
    internal static class NamespaceAnchor
    {
    }
}
