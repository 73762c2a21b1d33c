/*
 * Writes a point placed on a surface by two parameters as a Part 21 record, in the fixed order
 * surface, U, V. Each slot follows the same rule: "$" for null, "*" for derived, otherwise the
 * value.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPointOnSurface : IfcPoint
    {
        // Attributes
        [ImmediateAttribute]
        public IfcSurface BasisSurface;

        [ImmediateAttribute]
        public IfcParameterValue PointParameterU;

        [ImmediateAttribute]
        public IfcParameterValue PointParameterV;


        public IfcPointOnSurface() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // The surface is written as a "#" reference to its EIN, not inline. An instance with
            // an unset surface and both parameters derived comes out as IFCPOINTONSURFACE($,*,*).
            if (BasisSurface == null)
                p21File.Write("$");
            else if (BasisSurface.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + BasisSurface.EIN.ToString());
            p21File.Write(",");
            if (PointParameterU == null)
                p21File.Write("$");
            else if (PointParameterU.IsDerived)
                p21File.Write("*");
            else
                PointParameterU.WriteToP21(p21File);
            p21File.Write(",");
            if (PointParameterV == null)
                p21File.Write("$");
            else if (PointParameterV.IsDerived)
                p21File.Write("*");
            else
                PointParameterV.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPointOnSurface
}
