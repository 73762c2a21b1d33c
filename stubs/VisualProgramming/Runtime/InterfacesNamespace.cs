// Stand-in for the visual-programming host's geometry interfaces library: its namespace, which the node libraries import.
namespace Autodesk.DesignScript.Interfaces { internal static class NamespaceAnchor { } }
