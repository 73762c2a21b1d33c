// Stand-in for the CAD host's data-model API: Pipe.
namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        public PipeSegment PipeSegment => Document?.GetElement(get_Parameter(BuiltInParameter.RBS_PIPE_SEGMENT_PARAM)?.AsElementId() ?? ElementId.InvalidElementId) as PipeSegment;
        public ElementType PipeType => Document?.GetElement(GetTypeId()) as ElementType;
        /// <summary>
        /// systemTypeId is ignored here; the host gives the new pipe that system type.
        /// </summary>
        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint) =>
            Create(document, new Pipe(), pipeTypeId, levelId, startPoint, endPoint, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
    }
}
