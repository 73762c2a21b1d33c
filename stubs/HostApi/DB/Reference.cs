// Stand-in for the CAD host's data-model API: Reference, a pointer to an element or a part of it.
namespace Autodesk.Revit.DB
{
    public class Reference : APIObject
    {
        public Reference(Element element) => ElementId = element.Id;

        public ElementId ElementId { get; }

        public ElementId LinkedElementId { get; } = ElementId.InvalidElementId;

        public ElementReferenceType ElementReferenceType { get; } = ElementReferenceType.REFERENCE_TYPE_NONE;

        public XYZ GlobalPoint { get; }

        public UV UVPoint { get; }
    }
}
