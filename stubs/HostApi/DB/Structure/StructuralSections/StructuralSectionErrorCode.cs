// Stand-in for the CAD host's data-model API: StructuralSectionErrorCode, the result of reading an element's section data.
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    public enum StructuralSectionErrorCode
    {
        Success,
        InvalidElement,
        NotSupported
    }
}
