// Stand-in for the visual-programming host's CAD-host node library: its internal utilities namespace, which the node libraries import.
namespace Revit.Elements.InternalUtilities { internal static class NamespaceAnchor { } }
