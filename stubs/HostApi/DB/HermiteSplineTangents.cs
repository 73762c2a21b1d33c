// Stand-in for the CAD host's data-model API: HermiteSplineTangents, the end tangents of a Hermite spline.
namespace Autodesk.Revit.DB
{
    public class HermiteSplineTangents : APIObject
    {
        public XYZ StartTangent { get; set; }

        public XYZ EndTangent { get; set; }
    }
}
