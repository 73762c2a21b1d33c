/*
 * Serializes a vector as a two-value Part 21 record. The direction is written as a #EIN reference
 * and the magnitude inline as a length measure, with $ for null and * for derived.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcVector : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute]
        public IfcDirection Orientation;

        [ImmediateAttribute]
        public IfcLengthMeasure Magnitude;

        public IfcVector()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // For a direction numbered 4 with a magnitude set, the record begins IFCVECTOR(#4,
            // followed by the magnitude's own text.
            if (Orientation == null)
                p21File.Write("$");
            else if (Orientation.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + Orientation.EIN);

            p21File.Write(",");
            if (Magnitude == null)
                p21File.Write("$");
            else if (Magnitude.IsDerived)
                p21File.Write("*");
            else
                Magnitude.WriteToP21(p21File);

            p21File.Write(")");
        }
    }
}
