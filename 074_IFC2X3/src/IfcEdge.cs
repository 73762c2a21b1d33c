/*
 * Holds the start and end vertices of a topological edge and serializes them as a two-attribute
 * Part 21 record. Each vertex is written as a "#" reference built from its EIN, as "$" when null,
 * or as "*" when derived.
 */
#pragma warning disable 1591
using System.IO;

namespace IFC2X3
{
    public class IfcEdge : IfcTopologicalRepresentationItem
    {
        [EbInstanceModel.ImmediateAttribute]
        public IfcVertex EdgeStart;
        [EbInstanceModel.ImmediateAttribute]
        public IfcVertex EdgeEnd;
        public IfcEdge() { }

        /// <summary>
        /// Start must be written before end. With vertex EINs 12 and 13 the output is
        /// IFCEDGE(#12,#13), and with a null end vertex it is IFCEDGE(#12,$).
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //P21Attribute, this is EdgeStart
            if (EdgeStart == null) { p21File.Write("$"); }
            else if (EdgeStart.IsDerived) { p21File.Write("*"); }
            else { p21File.Write("#" + EdgeStart.EIN); }
            p21File.Write(",");
            //P21Attribute, this is EdgeEnd
            if (EdgeEnd == null) { p21File.Write("$"); }
            else if (EdgeEnd.IsDerived) { p21File.Write("*"); }
            else { p21File.Write("#" + EdgeEnd.EIN); }
            p21File.Write(")");
        }

    } // End class IfcEdge
} // End namespace IFC2X3
#pragma warning restore 1591
