// Stand-in for the CAD host's data-model API: the section-properties managers namespace; parts import it but use nothing from it.
namespace Autodesk.Revit.DB.Structure.StructuralSections.SectionPropertiesManagers { internal static class NamespaceAnchor { } }
