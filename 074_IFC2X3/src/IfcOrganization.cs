/*
 * Holds an organization record and writes it as a Part 21 line with five positional values: Id,
 * Name, Description, Roles and Addresses. The three scalar values use '$' for null and '*' for
 * derived. The two lists get only the null check. The three inverse lists live on the object but
 * are not written. The name-only constructor sets Name alone, so its output is the upper-cased
 * type name followed by ($,<name>,$,$,$).
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcOrganization : P21Instance
    {
        [ImmediateAttribute]
        public IfcIdentifier Id;
        [ImmediateAttribute]
        public IfcLabel Name;
        [ImmediateAttribute]
        public IfcText Description;
        [ImmediateAttribute]
        public List<IfcActorRole> Roles;
        [ImmediateAttribute]
        public List<IfcAddress> Addresses;
        [InverseAttribute]
        public List<IfcOrganizationRelationship> IsRelatedBy;
        [InverseAttribute]
        public List<IfcOrganizationRelationship> Relates;
        [InverseAttribute]
        public List<IfcPersonAndOrganization> Engages;
        public IfcOrganization() { }

        public IfcOrganization(string name)
        {
            // The explicit conversion wraps the plain string as an IfcLabel; every other attribute
            // is left null.
            this.Name = (IfcLabel)name;
        }

        /// <summary>
        /// The output order must stay Id, Name, Description, Roles, Addresses, since readers match
        /// values by position.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (this.Id == null) p21File.Write('$');
            else if (this.Id.IsDerived) { p21File.Write('*'); } 
            else this.Id.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Name == null) p21File.Write('$');
            else if (this.Name.IsDerived) { p21File.Write('*'); } 
            else this.Name.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Description == null) p21File.Write('$');
            else if (this.Description.IsDerived) { p21File.Write('*'); } 
            else this.Description.WriteToP21(p21File);
            p21File.Write(',');
            // Roles and Addresses are written as '$' when unassigned; the name-only constructor
            // leaves them null.
            if (this.Roles == null) p21File.Write('$');
            else this.Roles.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Addresses == null) p21File.Write('$');
            else this.Addresses.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}
