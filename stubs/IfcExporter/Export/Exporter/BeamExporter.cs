// Stand-in for the IFC exporter library: BeamExporter (the member called).
using Autodesk.Revit.DB;

namespace Revit.IFC.Export.Exporter
{
    public static class BeamExporter
    {
        /// <summary>The axis of a beam placed along a line, its frame at the start point; null for any other element.</summary>
        public static BeamAxisInfo GetBeamAxisTransform(Element element)
        {
            if (!(element?.Location is LocationCurve location) || !(location.Curve is Line line))
                return null;
            Transform lcs = Transform.CreateTranslation(line.GetEndPoint(0));
            lcs.BasisX = line.Direction;
            return new BeamAxisInfo { Axis = line, AxisDirection = line.Direction, LCSAsTransform = lcs };
        }
    }
}
