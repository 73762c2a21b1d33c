/*
 * Serializes a flow controller type into Part 21 form: the upper-cased runtime type name, then
 * nine positional attributes between parentheses, separated by commas. Each optional attribute is
 * $ if null, * if its IsDerived flag is set, and otherwise its own WriteToP21 output. OwnerHistory
 * is instead written as # plus its EIN. IfcAirTerminalBoxType repeats this sequence and appends
 * one more slot.
 */
using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcFlowControllerType : IfcDistributionFlowElementType
    {

        public IfcFlowControllerType() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // Null is checked before IsDerived, so the derived test is only made on an existing
            // object.
            if (this.GlobalId == null)
                p21File.Write("$");
            else if (this.GlobalId.IsDerived)
                p21File.Write("*");
            else
                this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // OwnerHistory is a reference, not inline data: EIN 12 is written as #12.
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
            // Both collections are written unconditionally and must be assigned. Their own writers
            // produce the full slot text.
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
