using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Used describe inheritance of a <code>IfcProperty</code> from another <code>IfcProperty</code> using a set of formulae as generic constructors.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// This relationship is used only for defining the type level condition of the relation between both properties. It provide a way to specify that a property has formulae attached as generic constructors.
    /// </para>
    /// <para>
    /// NOTE In most cases the <code>IfcPropertySet</code> is the entity that is the recipient of this particular type of inheritance relationship, but this specification enables any <code>IfcPropertyDefinition</code> to have multiple levels of inherited properties.
    /// </para>
    /// </remarks>
    public class IfcPropertyDependencyRelationship : P21Instance
    {
        /// <summary>
        /// defining property with which the definition of the <code>DependandProperty</code> property set is declared to have a dependent relationship.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// defining property with which the definition of the <code>DependandProperty</code> property set is declared to have a dependent relationship. The relationship is made up of a set of formulae expressions that define the interdependencies of the members of each of the property sets.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcProperty DependingProperty;


        /// <summary>
        /// property that is declared to have a dependency on, or inheritance from, another property.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Property that is declared to have a dependency on, or inheritance from, another property. The relationship is made up of a set of formulae expressions that define the interdependencies of the members of each of the property sets.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcProperty DependantProperty;


        /// <summary>
        /// Label describing the relationship between the two properties.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Label describing the relationship between the two properties.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel Name;


        /// <summary>
        /// Text description of the relationship between the two properties.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Text description of the relationship between the two properties.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcText Description;


        /// <summary>
        /// Expression with which the dependency between the two properties is declared. Not normally used.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Expression with which the dependency between the two properties is declared. The expression makes use of the members of the property sets and standard mathematical operators to define the dependency. Not normally used.
        /// </para>
        /// <para>Documentation from ISO:</para>
        /// <para>
        /// Not normally used. The expression makes use of the members of the property sets and standard mathematical operators to define the dependency.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcText Expression;

        /// <summary>Constructor for IfcPropertyDependencyRelationship</summary>
        public IfcPropertyDependencyRelationship()
        {
        }

        /// <summary>
        /// Five slots in schema order: DependingProperty, DependantProperty, Name, Description,
        /// Expression. The two properties sit in the first and second slots and must not be
        /// swapped, or the direction of the dependency is reversed.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //write out attributes
            if (DependingProperty == null) p21File.Write("$");
            else if (DependingProperty.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + DependingProperty.EIN); }
            p21File.Write(",");
            // DependantProperty is the second reference. Both referenced properties need EINs
            // before this record is written.
            if (DependantProperty == null) p21File.Write("$");
            else if (DependantProperty.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + DependantProperty.EIN); }
            p21File.Write(",");
            if (Name == null) p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else { Name.WriteToP21(p21File); }
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else if (Description.IsDerived) p21File.Write("*");
            else { Description.WriteToP21(p21File); }
            p21File.Write(",");
            // Expression is the last slot and may be unset, in which case "$" is written.
            if (Expression == null) p21File.Write("$");
            else if (Expression.IsDerived) p21File.Write("*");
            else { Expression.WriteToP21(p21File); }
            // Nothing follows Expression, so the record ends with five values.
            p21File.Write(")");
        }
    }
}
