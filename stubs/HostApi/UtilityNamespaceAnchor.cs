// Stand-in for the CAD host's API: the Autodesk.Revit.Utility namespace, which add-ins import but use nothing from; one placeholder type.
namespace Autodesk.Revit.Utility
{
    internal static class NamespaceAnchor
    {
    }
}
