// Stand-in for the CAD host's data-model API: Pipe.
namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint) =>
            Create(document, new Pipe(), pipeTypeId, levelId, startPoint, endPoint, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
    }
}
