// Stand-in for the CAD host's data-model API: StructuralSectionUtils; an element's definition is its swept profile's driving curve.
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    public static class StructuralSectionUtils
    {
        public static StructuralSectionErrorCode GetStructuralElementDefinitionData(Document document, ElementId elementId, ref StructuralElementDefinitionData data)
        {
            if (!(document.GetElement(elementId) is FamilyInstance instance))
                return StructuralSectionErrorCode.InvalidElement;
            if (!instance.HasSweptProfile())
                return StructuralSectionErrorCode.NotSupported;
            data = new StructuralElementDefinitionData { CenterCurve = instance.GetSweptProfile().GetDrivingCurve() };
            return StructuralSectionErrorCode.Success;
        }
    }
}
