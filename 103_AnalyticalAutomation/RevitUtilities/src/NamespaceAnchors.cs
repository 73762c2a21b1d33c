// The library's namespaces that the node library imports but uses nothing from yet.
namespace RevitUtilities.Utilities { internal static class NamespaceAnchor { } }
namespace RevitUtilities.Utilities.Section { internal static class NamespaceAnchor { } }
namespace RevitUtilities.Enums { internal static class NamespaceAnchor { } }
namespace RevitUtilities.Autohide { internal static class NamespaceAnchor { } }
namespace RevitAnalyticalModelUtilities { internal static class NamespaceAnchor { } }
