// Stand-in for the CAD host's data-model API: Curve.
namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        public abstract XYZ GetEndPoint(int index);
    }
}
