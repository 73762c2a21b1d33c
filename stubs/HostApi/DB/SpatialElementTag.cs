// Stand-in for the CAD host's data-model API: SpatialElementTag, a tag of a room, space or area placed in a view.
namespace Autodesk.Revit.DB
{
    public class SpatialElementTag : Element
    {
        /// <summary>The tagged room, space or area.</summary>
        internal ElementId TaggedId { get; set; } = ElementId.InvalidElementId;

        internal T Tagged<T>() where T : SpatialElement => Document?.GetElement(TaggedId) as T;
    }
}
