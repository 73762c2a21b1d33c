/*
 * Writes a point given by a curve and a parameter along it as a Part 21 record, with the curve
 * first and the parameter second.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPointOnCurve : IfcPoint
    {
        // Attributes
        [ImmediateAttribute]
        public IfcCurve BasisCurve;

        [ImmediateAttribute]
        public IfcParameterValue PointParameter;


        public IfcPointOnCurve() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // The curve is another entity, so it is written as a reference: "#" followed by its
            // EIN, so an EIN of 42 gives #42. Its contents are not written here.
            if (BasisCurve == null)
                p21File.Write("$");
            else if (BasisCurve.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + BasisCurve.EIN.ToString());
            p21File.Write(",");
            if (PointParameter == null)
                p21File.Write("$");
            else if (PointParameter.IsDerived)
                p21File.Write("*");
            else
                PointParameter.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPointOnCurve
}
