// Stand-in for the CAD host's data-model API: Wall, a wall element; its type is its wall type.
namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        /// <summary>The exterior side's normal: the location line's direction turned a quarter left, or null without one.</summary>
        public XYZ Orientation =>
            (Location as LocationCurve)?.Curve is Curve curve
                ? XYZ.BasisZ.CrossProduct((curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize())
                : null;

        public WallType WallType
        {
            get => Document?.GetElement(GetTypeId()) as WallType;
            set => ChangeTypeId(value.Id);
        }

        private readonly System.Collections.Generic.Dictionary<AttachmentLocation, System.Collections.Generic.HashSet<ElementId>> m_attachments =
            new System.Collections.Generic.Dictionary<AttachmentLocation, System.Collections.Generic.HashSet<ElementId>>();

        /// <summary>Attaches the wall's top or base to the element (a roof, floor, …).</summary>
        public void AddAttachment(ElementId targetId, AttachmentLocation location)
        {
            if (!m_attachments.TryGetValue(location, out var ids))
                m_attachments[location] = ids = new System.Collections.Generic.HashSet<ElementId>();
            ids.Add(targetId);
        }

        public System.Collections.Generic.ICollection<ElementId> GetAttachmentIds(AttachmentLocation location) =>
            m_attachments.TryGetValue(location, out var ids) ? new System.Collections.Generic.List<ElementId>(ids) : new System.Collections.Generic.List<ElementId>();
    }
}
