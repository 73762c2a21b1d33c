/*
 * Writes a process as a Part 21 instance: the upper-cased runtime type name and five values. These
 * are the four IfcRoot attributes followed by ObjectType from IfcObject. Nulls become '$' and
 * derived values '*'. OwnerHistory becomes a '#'+EIN reference, and the others are written through
 * their own writers. The three inverse assignment and sequence lists are not written.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcProcess : IfcObject
    {
        [InverseAttribute]
        public List<IfcRelAssignsToProcess> OperatesOn;
        [InverseAttribute]
        public List<IfcRelSequence> IsSuccessorFrom;
        [InverseAttribute]
        public List<IfcRelSequence> IsPredecessorTo;
        public IfcProcess() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // Because the name comes from GetType(), a subclass that does not override this method
            // is written under its own name with only these five values.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (this.GlobalId == null) p21File.Write('$');
            else if (this.GlobalId.IsDerived) { p21File.Write('*'); } 
            else this.GlobalId.WriteToP21(p21File);
            p21File.Write(',');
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
            p21File.Write(',');
            if (this.ObjectType == null) p21File.Write('$');
            else if (this.ObjectType.IsDerived) { p21File.Write('*'); } 
            else this.ObjectType.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}
