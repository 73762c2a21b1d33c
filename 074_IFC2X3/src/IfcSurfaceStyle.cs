/*
 * Writes a surface style as a three-slot Part 21 record: the inherited Name, the Side, and the
 * list of style elements.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcSurfaceStyle : IfcPresentationStyle
    {
        // Attributes
        [ImmediateAttribute]
        public IfcSurfaceSide Side;

        [ImmediateAttribute]
        public List<IfcSurfaceStyleElementSelect> Styles;


        public IfcSurfaceStyle() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            // Side is null-checked like a label, so an unset side prints "$".
            if (Side == null)
                p21File.Write("$");
            else if (Side.IsDerived)
                p21File.Write("*");
            else
                Side.WriteToP21(p21File);
            p21File.Write(",");
            // Styles has no null branch and must be set. It is written last, before the closing
            // parenthesis.
            Styles.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcSurfaceStyle
}
