// Stand-in for the CAD host's data-model API: BoundingBoxUV.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxUV : APIObject
    {
        public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; set; }

        public UV Max { get; set; }

        public UV get_Bounds(int index) => index switch
        {
            0 => Min,
            1 => Max,
            _ => throw new Exceptions.ArgumentOutOfRangeException(new Exceptions.FunctionId(), "index")
        };
    }
}
