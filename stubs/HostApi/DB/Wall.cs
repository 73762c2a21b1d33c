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

        /// <summary>A wall along the curve on the level, of the given height and offset above the level.</summary>
        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            var wall = new Wall { Category = new Category(new ElementId(BuiltInCategory.OST_Walls), nameof(BuiltInCategory.OST_Walls)) };
            document.CreateElement(wall);
            wall.Location = new LocationCurve(curve);
            wall.TypeId = wallTypeId;
            wall.LevelId = levelId;
            wall.AddParameter(new Parameter("Unconnected Height", height, BuiltInParameter.WALL_USER_HEIGHT_PARAM));
            wall.AddParameter(new Parameter("Base Offset", offset, BuiltInParameter.WALL_BASE_OFFSET));
            return wall;
        }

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
