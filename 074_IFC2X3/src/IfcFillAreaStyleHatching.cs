/*
 * Writes a hatching definition as a P21 instance of five attributes, in declared order. References
 * to other instances, namely the line appearance and the two points, are written as "#" plus their
 * EIN. The select and the angle measure write their own values. Any null attribute becomes "$" and
 * any derived one "*", so each value keeps its position.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcFillAreaStyleHatching : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute()]
        public IfcCurveStyle HatchLineAppearance;
        [ImmediateAttribute()]
        public IfcHatchLineDistanceSelect StartOfNextHatchLine;//: IfcHatchLineDistanceSelect
        [ImmediateAttribute()]
        public IfcCartesianPoint PointOfReferenceHatchLine;
        [ImmediateAttribute()]
        public IfcCartesianPoint PatternStart;
        [ImmediateAttribute()]
        public IfcPlaneAngleMeasure HatchLineAngle;
    
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (HatchLineAppearance == null) p21File.Write("$"); else if (HatchLineAppearance.IsDerived) p21File.Write("*"); else p21File.Write("#" + HatchLineAppearance.EIN.ToString());
            p21File.Write(",");
            // Unlike the other attributes, this test looks at the wrapped Value rather than the
            // field, so the field itself is dereferenced here. A select whose Value is null still
            // writes "$".
            if (StartOfNextHatchLine.Value == null) p21File.Write("$"); else if (StartOfNextHatchLine.Value.IsDerived) p21File.Write("*"); else StartOfNextHatchLine.WriteToP21(p21File);
            p21File.Write(",");
            if (PointOfReferenceHatchLine == null) p21File.Write("$"); else if (PointOfReferenceHatchLine.IsDerived) p21File.Write("*"); else p21File.Write("#" + PointOfReferenceHatchLine.EIN.ToString());
            p21File.Write(",");
            if (PatternStart == null) p21File.Write("$"); else if (PatternStart.IsDerived) p21File.Write("*"); else p21File.Write("#" + PatternStart.EIN.ToString());
            p21File.Write(",");
            if (HatchLineAngle == null) p21File.Write("$"); else if (HatchLineAngle.IsDerived) p21File.Write("*"); else HatchLineAngle.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}
