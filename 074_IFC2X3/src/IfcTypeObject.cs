/*
 * Writes a type object as a Part 21 record of six values: the four IfcRoot attributes,
 * ApplicableOccurrence and the HasPropertySets list. Scalars follow the pattern '$' for null and
 * '*' for derived. OwnerHistory is written as a '#'+EIN reference. The ObjectTypeOf inverse list
 * is not written.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcTypeObject : IfcObjectDefinition
    {
        [ImmediateAttribute]
        public IfcLabel ApplicableOccurrence;
        [ImmediateAttribute]
        public List<IfcPropertySetDefinition> HasPropertySets;
        [InverseAttribute]
        public List<IfcRelDefinesByType> ObjectTypeOf;
        public IfcTypeObject() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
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
            if (this.ApplicableOccurrence == null) p21File.Write('$');
            else if (this.ApplicableOccurrence.IsDerived) { p21File.Write('*'); } 
            else this.ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(',');
            // HasPropertySets has no null or derived check, so it must be assigned before this is
            // called; its list writer produces the whole sixth value.
            this.HasPropertySets.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}
