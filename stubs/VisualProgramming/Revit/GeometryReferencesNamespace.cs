// Stand-in for the visual-programming host's CAD-host geometry references (Revit.GeometryReferences): parts import the namespace but use nothing from it.
namespace Revit.GeometryReferences { internal static class NamespaceAnchor { } }
