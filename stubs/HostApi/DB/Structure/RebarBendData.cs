// Stand-in for the CAD host's data-model API: RebarBendData, the bend and hook data of a bar.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarBendData : APIObject
    {
        internal RebarBendData(RebarBarType barType)
        {
            BarModelDiameter = barType?.BarModelDiameter ?? 0;
            BendRadius = (barType?.StandardBendDiameter ?? 0) / 2;
        }

        public double BarModelDiameter { get; }

        public double BendRadius { get; }
    }
}
