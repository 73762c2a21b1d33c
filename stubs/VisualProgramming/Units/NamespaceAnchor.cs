// Stand-in for the visual-programming host's units library (DynamoUnits): its namespace, which the node libraries import.
namespace DynamoUnits { internal static class NamespaceAnchor { } }
