// Stand-in for the steel host's modelling API: a fillet or chamfer at a plate corner (contour index, corner index, size).
namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateFeatVertFillet : Feature
    {
        public PlateFeatVertFillet(int contourIndex, short cornerIndex, double length, CADAccess.FilerObject.eFilletTypes filletType) : this(contourIndex, cornerIndex, length)
        {
            FilletType = filletType;
        }

        public PlateFeatVertFillet(int contourIndex, short cornerIndex, double length)
        {
            ContourIndex = contourIndex;
            CornerIndex = cornerIndex;
            Length = length;
        }

        public int ContourIndex { get; }
        public short CornerIndex { get; }
        public double Length { get; }
        public eFilletTypes FilletType { get; set; }
    }
}
