/*
 * Serializes a one-direction repeat factor as a single-value Part 21 record. Its value is a
 * reference to a vector, written as #EIN, or as $ when unset and * when derived.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcOneDirectionRepeatFactor : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute]
        public IfcVector RepeatFactor;

        public IfcOneDirectionRepeatFactor()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (RepeatFactor == null)
                p21File.Write("$");
            else if (RepeatFactor.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + RepeatFactor.EIN);

            p21File.Write(")");
        }
    }
}
