// Stand-in for the CAD host's data-model API: SpatialElementTag, a tag of a room, space or area placed in a view.
namespace Autodesk.Revit.DB
{
    public class SpatialElementTag : Element
    {
        /// <summary>The tagged room, space or area.</summary>
        internal ElementId TaggedId { get; set; } = ElementId.InvalidElementId;

        public string TagText => Document?.GetElement(TaggedId)?.Name ?? "";

        public SpatialElementTagOrientation TagOrientation { get; set; }

        public double RotationAngle { get; set; }

        public bool HasLeader { get; set; }

        public XYZ LeaderEnd { get; set; }

        public bool HasElbow => LeaderElbow != null;

        public XYZ LeaderElbow { get; set; }

        /// <summary>True when the tagged room, space or area no longer exists.</summary>
        public bool IsOrphaned => Document?.GetElement(TaggedId) == null;

        internal T Tagged<T>() where T : SpatialElement => Document?.GetElement(TaggedId) as T;
    }
}
