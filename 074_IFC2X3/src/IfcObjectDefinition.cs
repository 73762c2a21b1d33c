/*
 * Serializes an object definition as one Part 21 instance record. The record is the upper-cased
 * runtime type name, then the four attributes inherited from IfcRoot in order, separated by commas
 * and wrapped in parentheses. Each attribute is written as '$' when null, '*' when flagged
 * derived, or as its own value text. The four inverse lists are declared here but are not written.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcObjectDefinition : IfcRoot
    {
        /// <summary>
        /// Inverse lists hold relationships that point at this object; WriteToP21 never emits them,
        /// so they take no positional slot in the record.
        /// </summary>
        [InverseAttribute]
        public List<IfcRelAssigns> HasAssignments;
        [InverseAttribute]
        public List<IfcRelDecomposes> IsDecomposedBy;
        [InverseAttribute]
        public List<IfcRelDecomposes> Decomposes;
        [InverseAttribute]
        public List<IfcRelAssociates> HasAssociations;
        public IfcObjectDefinition() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // GetType() yields the runtime type, so a subclass without its own override is written
            // under its own upper-cased name but with only these four values.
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
            p21File.Write(')');
        }
    }
}
