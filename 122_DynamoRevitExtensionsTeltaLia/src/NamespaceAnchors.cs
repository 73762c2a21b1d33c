// The library's namespaces that the node library imports but uses nothing from yet.
namespace DynamoRevitExtensionsTeltaLia.RvtDyn { internal static class NamespaceAnchor { } }
