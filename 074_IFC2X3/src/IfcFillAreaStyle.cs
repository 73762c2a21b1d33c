/*
 * Writes a fill area style as a P21 instance with two attributes: the Name, followed by the
 * FillStyles list.
 */
using System.IO;
using EbInstanceModel;
using System.Collections.Generic;

namespace IFC2X3
{
    public class IfcFillAreaStyle : IfcPresentationStyle
    {
        [ImmediateAttribute()]
        public List<IfcFillStyleSelect> FillStyles;
    
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Name == null) p21File.Write("$"); else if (Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);
            p21File.Write(",");
            // The list goes straight to its own writer, without the "$" and "*" checks that Name
            // gets.
            FillStyles.WriteToP21(p21File);
            p21File.Write(")");
        }

    }
}
