/*
 * Serializes a text literal as a three-value Part 21 record of its text, placement and path, each
 * written as $ when unset and * when derived.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcTextLiteral : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute]
        public IfcPresentableText Literal;

        [ImmediateAttribute]
        public IfcAxis2Placement Placement;

        [ImmediateAttribute]
        public IfcTextPath Path;

        public IfcTextLiteral()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Literal == null)
                p21File.Write("$");
            else if (Literal.IsDerived)
                p21File.Write("*");
            else
                Literal.WriteToP21(p21File);

            p21File.Write(",");
            // Placement is a select wrapper, so null and derived are tested on its held Value and
            // the wrapper writes the chosen member. Literal and Path are written inline.
            if (Placement.Value == null)
                p21File.Write("$");
            else if (Placement.Value.IsDerived)
                p21File.Write("*");
            else
                Placement.WriteToP21(p21File);

            p21File.Write(",");
            if (Path == null)
                p21File.Write("$");
            else if (Path.IsDerived)
                p21File.Write("*");
            else
                Path.WriteToP21(p21File);

            p21File.Write(")");
        }
    }
}
