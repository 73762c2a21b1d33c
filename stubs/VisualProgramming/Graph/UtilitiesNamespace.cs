// Stand-in for the visual-programming host's core utilities: their namespace, which the node libraries import.
namespace Dynamo.Utilities { internal static class NamespaceAnchor { } }
