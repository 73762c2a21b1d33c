// Stand-in for the CAD host's data-model API: StructuralSectionType (Structure.StructuralSections), the kinds of structural sections.
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    public enum StructuralSectionType
    {
        NotDefined
    }
}
