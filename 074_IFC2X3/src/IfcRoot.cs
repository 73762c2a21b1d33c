/*
 * Declares the four attributes GlobalId, OwnerHistory, Name and Description that subclasses such
 * as IfcObjectDefinition inherit. It writes them as a Part 21 record. The subclasses shown
 * override WriteToP21 and repeat these four slots first, in this same order.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRoot : P21Instance
    {
        [ImmediateAttribute]
        public IfcGloballyUniqueId GlobalId;
        [ImmediateAttribute]
        public IfcOwnerHistory OwnerHistory;
        [ImmediateAttribute]
        public IfcLabel Name;
        [ImmediateAttribute]
        public IfcText Description;
        public IfcRoot() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (this.GlobalId == null) p21File.Write('$');
            else if (this.GlobalId.IsDerived) { p21File.Write('*'); } 
            else this.GlobalId.WriteToP21(p21File);
            p21File.Write(',');
            // OwnerHistory is an entity, so only its reference is written: '#' plus its EIN, not
            // its contents.
            if (this.OwnerHistory == null) p21File.Write('$');
            else if (this.OwnerHistory.IsDerived) { p21File.Write('*'); } 
            else p21File.Write("#" +this.OwnerHistory.EIN);
            p21File.Write(',');
            if (this.Name == null) p21File.Write('$');
            else if (this.Name.IsDerived) { p21File.Write('*'); } 
            else this.Name.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Description == null) p21File.Write('$');
            else if (this.Description.IsDerived) { p21File.Write('*'); } 
            else this.Description.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}
