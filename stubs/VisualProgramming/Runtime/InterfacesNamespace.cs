// Stand-in for the visual-programming geometry library's interfaces (Autodesk.DesignScript.Interfaces): parts import the namespace but use nothing from it.
namespace Autodesk.DesignScript.Interfaces { internal static class NamespaceAnchor { } }
