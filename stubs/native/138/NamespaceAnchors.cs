// Stand-in for the CAD host's native core compiled into part 138: namespaces its files import but use nothing from.
namespace Autodesk.Revit.Runtime { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.DB.ExternalResources { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.DB.Visual { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.DB.Analysis { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.DB.Architecture { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.DB.Electrical { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.DB.Structure { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.DB.FabricationPart { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.UI.Details { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.Attributes { internal static class NamespaceAnchor { } }
namespace c { internal static class NamespaceAnchor { } }
namespace Autodesk.Revit.Utility { internal static class NamespaceAnchor { } }
