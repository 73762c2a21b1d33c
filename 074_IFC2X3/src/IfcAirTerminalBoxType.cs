/*
 * Serializes an air terminal box type as a Part 21 instance body: the upper-cased runtime type
 * name, then ten positional attributes inside parentheses, separated by commas. The first nine
 * slots are inherited fields, written in the order IfcFlowControllerType writes them. The tenth is
 * PredefinedType, which is declared here. Optional slots become $ when null, * when marked
 * derived, and otherwise the value writes itself through its own WriteToP21.
 */
using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcAirTerminalBoxType : IfcFlowControllerType
    {
        /// <summary>
        /// PredefinedType is written last. Moving it, or any other slot, shifts every later
        /// attribute position and changes what a reader takes each value to be.
        /// </summary>
        [ImmediateAttribute()]
        public IfcAirTerminalBoxTypeEnum PredefinedType;

        public IfcAirTerminalBoxType() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null)
                p21File.Write("$");
            else if (this.GlobalId.IsDerived)
                p21File.Write("*");
            else
                this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // OwnerHistory is the only entity reference here, so it is written as # plus its EIN
            // (EIN 42 gives #42) instead of its content.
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
            // HasPropertySets and RepresentationMaps have no null or derived check, so both must
            // be non-null when this runs. Their own WriteToP21 produces the whole slot.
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
            p21File.Write(",");
            if (this.PredefinedType == null)
                p21File.Write("$");
            else if (this.PredefinedType.IsDerived)
                p21File.Write("*");
            else
                this.PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
