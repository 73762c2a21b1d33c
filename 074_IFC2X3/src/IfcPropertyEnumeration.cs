using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// List of single enumeration values that can be assigned to an enumerated property.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// NOTE This property enumeration can be used to define enumerated values that are allowed to be used by properties of this type. It is also referenced by the definition of a property property. For example, a room type property can be defined with the values of "bedroom" or "kitchen", if an IfcPropertyEnumeration is specified for this assignment.
    /// </para>
    /// </remarks>
    public class IfcPropertyEnumeration : P21Instance
    {
        /// <summary>
        /// Reference for the type of enumeration been used for this property.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Reference for the type of enumeration been used for this property. 
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel Name;


        /// <summary>
        /// Set of possible enumeration values.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Set of possible enumeration values. The nominal value needs to be one of the listed ones.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcValue> EnumerationValues;


        /// <summary>
        /// Optional unit specification of the individual items in the enumeration values.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Optional unit specification of the individual items in the enumeration values.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcUnit Unit;

        /// <summary>Constructor for IfcPropertyEnumeration</summary>
        public IfcPropertyEnumeration()
        {
        }

        /// <summary>
        /// Three slots: Name, EnumerationValues and Unit. This class derives from P21Instance
        /// directly, so there are no inherited attributes.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //write out attributes
            if (Name == null) p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else { Name.WriteToP21(p21File); }
            p21File.Write(",");
            // The list must not be null. No null guard is applied to it.
            EnumerationValues.WriteToP21(p21File);
            p21File.Write(",");
            // Unit is tested through .Value, so the Unit wrapper itself must be non-null or this
            // line throws.
            if (Unit.Value == null) p21File.Write("$");
            else if (Unit.Value.IsDerived) p21File.Write("*");
            else { Unit.WriteToP21(p21File); }
            p21File.Write(")");
        }
    }
}
