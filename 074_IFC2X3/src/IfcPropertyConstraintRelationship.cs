using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition of an <code>IfcPropertyConstraintRelationship</code>
    /// </summary>
    public class IfcPropertyConstraintRelationship : P21Instance
    {
        /// <summary>
        /// Relating <code>IfcConstraint</code> specifying the <code>IfcProperty</code>.
        /// </summary>
        /// <remarks>
        /// <para>Documentation from ISO:</para>
        /// <para>
        /// Corresponding relating <code>IfcConstraint</code> object specifying the properties in the form of an <code>IfcPropertySet</code>, <code>IfcPropertySingleValue</code> or other subtypes of the <code>IfcProperty</code>. This <code>IfcConstraint</code> shall at least be of type <code>IfcObjective</code>.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcConstraint RelatingConstraint;


        /// <summary>
        /// Corresponding related properties.
        /// </summary>
        /// <remarks>
        /// <para>Documentation from ISO:</para>
        /// <para>
        /// List of properties in the form of an <code>IfcPropertySet</code>, <code>IfcPropertySingleValue</code> or other subtypes of the <code>IfcProperty</code>. These properties at least shall be of type <code>IfcObjective</code>.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcProperty> RelatedProperties;


        /// <summary>
        /// Reference for the name of this relationship.
        /// </summary>
        /// <remarks>
        /// <para>Documentation from ISO:</para>
        /// <para>
        /// Name of this relationship.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel Name;


        /// <summary>
        /// Additional description of the relationship.
        /// </summary>
        /// <remarks>
        /// <para>Documentation from ISO:</para>
        /// <para>
        /// Additional description of the relationship.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcText Description;

        /// <summary>Constructor for IfcPropertyConstraintRelationship</summary>
        public IfcPropertyConstraintRelationship()
        {
        }

        /// <summary>
        /// This is the record for a relationship that is not rooted: there is no GlobalId or
        /// OwnerHistory, and the first slot is the constraint reference.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //write out attributes
            if (RelatingConstraint == null) p21File.Write("$");
            else if (RelatingConstraint.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + RelatingConstraint.EIN); }
            p21File.Write(",");
            // RelatedProperties has no null check, so the list must exist. How an empty list is
            // written is left to the list writer.
            RelatedProperties.WriteToP21(p21File);
            p21File.Write(",");
            // Name and Description come after the list, in schema order, and each may be "$".
            if (Name == null) p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else { Name.WriteToP21(p21File); }
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else if (Description.IsDerived) p21File.Write("*");
            else { Description.WriteToP21(p21File); }
            // Four slots close the record.
            p21File.Write(")");
        }
    }
}
