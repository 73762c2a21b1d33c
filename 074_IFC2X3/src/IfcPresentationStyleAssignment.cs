/*
 * Writes a style assignment as a Part 21 record whose one slot is the list of presentation styles,
 * for example IFCPRESENTATIONSTYLEASSIGNMENT(<list>).
 */
using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPresentationStyleAssignment : P21Instance
    {
        // Attributes
        [ImmediateAttribute]
        public List<IfcPresentationStyleSelect> Styles;


        public IfcPresentationStyleAssignment() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // There is no null branch, so Styles must be set before writing.
            Styles.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPresentationStyleAssignment
}
