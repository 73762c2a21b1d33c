// Stand-in for the CAD host's data-model API: Conduit.
namespace Autodesk.Revit.DB.Electrical
{
    public class Conduit : MEPCurve
    {
        public static Conduit Create(Document document, ElementId conduitTypeId, XYZ startPoint, XYZ endPoint, ElementId levelId) =>
            Create(document, new Conduit(), conduitTypeId, levelId, startPoint, endPoint, BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
    }
}
