// Stand-in for the CAD host's data-model API: SteelBeamVoidInterval, a box of removed material in a beam's own frame (feet).
namespace Autodesk.Revit.DB.Steel
{
    public class SteelBeamVoidInterval
    {
        public SteelBeamVoidInterval(double startX, double endX, double minY, double maxY, double minZ, double maxZ)
        {
            StartX = startX;
            EndX = endX;
            MinY = minY;
            MaxY = maxY;
            MinZ = minZ;
            MaxZ = maxZ;
        }

        public double StartX { get; }
        public double EndX { get; }
        public double MinY { get; }
        public double MaxY { get; }
        public double MinZ { get; }
        public double MaxZ { get; }
    }
}
