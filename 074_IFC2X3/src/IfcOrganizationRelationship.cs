using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    ///<summary>
    /// ENTITY IfcOrganizationRelationship
    /// <para>The IfcOrganizationRelationship allows associating a set of organisations to another relating organization.</para>
    /// <para>HISTORY New entity in IFC Release 1.0</para>
    ///</summary>
    public class IfcOrganizationRelationship : P21Instance
    {
        ///<summary>
        ///<para>Optional name of the organization relationship.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcLabel  Name;
        ///<summary>
        ///<para>Optional description of the organization relationship.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcText  Description;
        ///<summary>
        /// <para>The organization to which this relationship applies. All these relationships are 1:M, to prevent the need for creating separate relationships for each of the related organizations.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcOrganization  RelatingOrganization;
        ///<summary>
        /// <para>The set of organizations related to the relating organization.</para>
        ///</summary>
        [ImmediateAttribute]
        public   List<IfcOrganization>  RelatedOrganizations;
        
        //constructors
        public IfcOrganizationRelationship() { }
        /// <summary>
        /// Writes this entity as one exchange-file record: the upper-cased class name, then each
        /// attribute in declaration order inside parentheses, separated by commas. A reader maps
        /// values by position, so the order and the comma count must not change.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            {
                if (this.Name == null)
                {
                    p21File.Write("$");
                }
                else if (this.Name.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.Description == null)
                {
                    p21File.Write("$");
                }
                else if (this.Description.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.RelatingOrganization == null)
                {
                    p21File.Write("$");
                }
                else if (this.RelatingOrganization.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    // The relating organization is written as a reference to its own record by its
                    // instance number, never inline, so that record has to be written somewhere in
                    // the same file.
                    p21File.Write("#" + this.RelatingOrganization.EIN);
                }
            }
            p21File.Write(",");
            // The list writes itself with no null check, so a null RelatedOrganizations throws
            // here after the opening part of the record is already on the stream, which leaves a
            // partial record behind.
            this.RelatedOrganizations.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}// IFC2X3
