// Stand-in for the CAD host's data-model API: LinkElementId, an element of the document or of one of its linked models.
namespace Autodesk.Revit.DB
{
    public class LinkElementId : APIObject
    {
        public LinkElementId(ElementId hostElementId) : this(hostElementId, ElementId.InvalidElementId, ElementId.InvalidElementId)
        {
        }

        public LinkElementId(ElementId linkInstanceId, ElementId linkedElementId) : this(ElementId.InvalidElementId, linkInstanceId, linkedElementId)
        {
        }

        private LinkElementId(ElementId hostElementId, ElementId linkInstanceId, ElementId linkedElementId)
        {
            HostElementId = hostElementId;
            LinkInstanceId = linkInstanceId;
            LinkedElementId = linkedElementId;
        }

        public ElementId HostElementId { get; }

        public ElementId LinkInstanceId { get; }

        public ElementId LinkedElementId { get; }

        public override bool Equals(object obj) => obj is LinkElementId other && other.HostElementId == HostElementId &&
            other.LinkInstanceId == LinkInstanceId && other.LinkedElementId == LinkedElementId;

        public override int GetHashCode() => (HostElementId, LinkInstanceId, LinkedElementId).GetHashCode();

        public static bool operator ==(LinkElementId a, LinkElementId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(LinkElementId a, LinkElementId b) => !(a == b);
    }
}
