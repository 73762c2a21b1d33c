// Stand-in for the CAD host's data-model API: Reference, a pointer to an element or a part of it.
namespace Autodesk.Revit.DB
{
    public class Reference : APIObject
    {
        public Reference(Element element) => ElementId = element.Id;

        /// <summary>A reference to a face or edge of the element (the stand-in keeps the geometry object itself).</summary>
        public Reference(Element element, GeometryObject geometryObject) : this(element) => GeometryObject = geometryObject;

        internal GeometryObject GeometryObject { get; }

        public bool EqualTo(Reference other) => other != null && other.ElementId == ElementId && Equals(other.GeometryObject, GeometryObject);

        public ElementId ElementId { get; }

        /// <summary>The element's unique id (its stable form here).</summary>
        public string ConvertToStableRepresentation(Document document) => document.GetElement(ElementId)?.UniqueId ?? ElementId.Value.ToString();

        public static Reference ParseFromStableRepresentation(Document document, string representation) =>
            document.GetElement(representation) is Element e ? new Reference(e)
                : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The representation is not a reference of the document.", "representation");

        /// <summary>This reference (into a linked document) as seen from the host document through the link instance.</summary>
        public Reference CreateLinkReference(RevitLinkInstance linkInstance) =>
            new Reference(linkInstance) { LinkedElementId = ElementId, ExternalObjectKey = ExternalObjectKey };

        /// <summary>The key of the external object (of a link instance) the reference points at; -1 for none.</summary>
        public int ExternalObjectKey { get; set; } = -1;

        public ElementId LinkedElementId { get; private set; } = ElementId.InvalidElementId;

        public ElementReferenceType ElementReferenceType { get; } = ElementReferenceType.REFERENCE_TYPE_NONE;

        public XYZ GlobalPoint { get; }

        public UV UVPoint { get; }
    }
}
