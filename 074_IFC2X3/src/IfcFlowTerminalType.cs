/*
 * Turns a flow terminal type into a Part 21 instance body: the upper-cased runtime type name, then
 * nine comma-separated attributes in a fixed order inside parentheses. Null attributes become $,
 * attributes flagged derived become *, OwnerHistory becomes a #EIN reference, and every other
 * value writes itself. IfcAirTerminalType writes the same nine slots and adds PredefinedType as a
 * tenth.
 */
using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcFlowTerminalType : IfcDistributionFlowElementType
    {
        public IfcFlowTerminalType() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            // GetType() makes the label follow the actual class, e.g. IFCFLOWTERMINALTYPE here.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null)
                p21File.Write("$");
            else if (this.GlobalId.IsDerived)
                p21File.Write("*");
            else
                this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (this.OwnerHistory == null)
                p21File.Write("$");
            else if (this.OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + this.OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (this.Name == null)
                p21File.Write("$");
            else if (this.Name.IsDerived)
                p21File.Write("*");
            else
                this.Name.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Description == null)
                p21File.Write("$");
            else if (this.Description.IsDerived)
                p21File.Write("*");
            else
                this.Description.WriteToP21(p21File);
            p21File.Write(",");
            if (this.ApplicableOccurrence == null)
                p21File.Write("$");
            else if (this.ApplicableOccurrence.IsDerived)
                p21File.Write("*");
            else
                this.ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // HasPropertySets and RepresentationMaps have no null or derived test, so they must be
            // non-null before this is called.
            this.HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            this.RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (this.Tag == null)
                p21File.Write("$");
            else if (this.Tag.IsDerived)
                p21File.Write("*");
            else
                this.Tag.WriteToP21(p21File);
            p21File.Write(",");
            // ElementType is the final slot. Reordering any of these blocks changes which value a
            // reader sees at each position.
            if (this.ElementType == null)
                p21File.Write("$");
            else if (this.ElementType.IsDerived)
                p21File.Write("*");
            else
                this.ElementType.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
