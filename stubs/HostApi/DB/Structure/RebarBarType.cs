// Stand-in for the CAD host's data-model API: RebarBarType, the diameters of a kind of bar.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarBarType : ElementType
    {
        public double BarModelDiameter { get; set; }

        public double StandardBendDiameter { get; set; }
    }
}
