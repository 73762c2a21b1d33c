/*
 * Serializes a planar box as one STEP Part 21 entity record: the upper-cased class name
 * (IFCPLANARBOX), then the inherited SizeInX and SizeInY and its own Placement, separated by
 * commas inside parentheses. Each slot becomes "$" when unset, "*" when marked derived, or else
 * the value's own text.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPlanarBox : IfcPlanarExtent
    {
        // Attributes
        [ImmediateAttribute]
        public IfcAxis2Placement Placement;

        public IfcPlanarBox() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (SizeInX == null)
                p21File.Write("$");
            else if (SizeInX.IsDerived)
                p21File.Write("*");
            else
                SizeInX.WriteToP21(p21File);
            p21File.Write(",");
            if (SizeInY == null)
                p21File.Write("$");
            else if (SizeInY.IsDerived)
                p21File.Write("*");
            else
                SizeInY.WriteToP21(p21File);
            p21File.Write(",");
            // Placement is a select wrapper, so the null and derived tests read its Value. The
            // wrapper itself must exist before writing.
            if (Placement.Value == null)
                p21File.Write("$");
            else if (Placement.Value.IsDerived)
                p21File.Write("*");
            else
                Placement.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPlanarBox
}
