/*
 * Serialises a swept disk solid as one Part 21 instance: the upper-cased runtime type name, then
 * Directrix as a '#' reference to its EIN, followed by Radius, InnerRadius, StartParam and
 * EndParam written as values. Each is replaced by '$' when null or '*' when IsDerived.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcSweptDiskSolid : IfcSolidModel
    {
        [ImmediateAttribute]
        public IfcCurve Directrix;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure Radius;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure InnerRadius;
        [ImmediateAttribute]
        public IfcParameterValue StartParam;
        [ImmediateAttribute]
        public IfcParameterValue EndParam;
        public IfcSweptDiskSolid() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if ((Directrix == null))  p21File.Write("$");
            else if ((Directrix.IsDerived))  p21File.Write("*");
            else p21File.Write("#"+Directrix.EIN);
            p21File.Write(",");
            if ((Radius == null))  p21File.Write("$");
            else if ((Radius.IsDerived))  p21File.Write("*");
            else Radius.WriteToP21(p21File);
            p21File.Write(",");
            // InnerRadius gets the same null check as the others, so a disk with no inner radius
            // writes '$' there; a Directrix with EIN 7 gives 'IFCSWEPTDISKSOLID(#7,r,$,s,e)'.
            if ((InnerRadius == null))  p21File.Write("$");
            else if ((InnerRadius.IsDerived))  p21File.Write("*");
            else InnerRadius.WriteToP21(p21File);
            p21File.Write(",");
            if ((StartParam == null))  p21File.Write("$");
            else if ((StartParam.IsDerived))  p21File.Write("*");
            else StartParam.WriteToP21(p21File);
            p21File.Write(",");
            if ((EndParam == null))  p21File.Write("$");
            else if ((EndParam.IsDerived))  p21File.Write("*");
            else EndParam.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
