// Stand-in for the CAD host's data-model API: Duct.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve
    {
        /// <summary>
        /// The systemTypeId is ignored here, while the host gives the new duct that system type.
        /// </summary>
        public static Duct Create(Document document, ElementId systemTypeId, ElementId ductTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint) =>
            Create(document, new Duct(), ductTypeId, levelId, startPoint, endPoint, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
    }
}
