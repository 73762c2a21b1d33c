// Stand-in for the visual-programming host's utilities (Dynamo.Utilities): parts import the namespace but use nothing from it.
namespace Dynamo.Utilities { internal static class NamespaceAnchor { } }
