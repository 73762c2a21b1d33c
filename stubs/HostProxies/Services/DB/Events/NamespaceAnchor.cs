// Stand-in for the CAD host's managed proxy layer: its namespace Proxy.Services.DB.Events, which the parts import but use nothing from yet.
namespace Autodesk.Revit.Proxy.Services.DB.Events;

internal static class NamespaceAnchor
{
}
