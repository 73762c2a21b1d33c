using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Simple property with a set of single value of simple or enumeration value types. It enables a property that has a fixed list (set) of allowed or suggested values assigned. The <code>IfcPropertyEnumeration</code> defines the property set, whereas this object enables the instantiation of one value. It further enables that a property set by a user is rejected to this assigned set.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// Simple property with a set of single value of simple or enumeration value types. It enables a property that has a fixed list (set) of allowed or suggested values assigned. The <code>IfcPropertyEnumeration</code> defines the property set, whereas this object enables the instantiation of one value. It further enables that a property set by a user is rejected to this assigned set.
    /// </para>
    /// </remarks>
    public class IfcPropertyEnumeratedValue : IfcSimpleProperty
    {
        /// <summary>
        /// List of single values for the enumerated value property.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// List of single values for the enumerated value property. Recommended one value is to be here. But the list datatype is prepared for a little extension in the future revision of IFC.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcValue> EnumerationValues;


        /// <summary>
        /// Reference to the <code>IfcPropertyEnumeration</code> defining the list of allowed values for an enumerated value property.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Reference to the <code>IfcPropertyEnumeration</code>, which allows for specifying the list of possible enumerated values for the property (and the unit in the <code>IfcPropertyEnumeration</code>). If this attribute is provided, the <code>EnumerationValues</code> have to be one of the values, specified for the enumeration.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPropertyEnumeration EnumerationReference;

        /// <summary>Constructor for IfcPropertyEnumeratedValue</summary>
        public IfcPropertyEnumeratedValue()
        {
        }

        /// <summary>
        /// Order is Name, Description, the EnumerationValues list, then the EnumerationReference
        /// reference.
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
            if (Description == null) p21File.Write("$");
            else if (Description.IsDerived) p21File.Write("*");
            else { Description.WriteToP21(p21File); }
            p21File.Write(",");
            // EnumerationValues is written without a null check, so the list must exist before
            // writing.
            EnumerationValues.WriteToP21(p21File);
            p21File.Write(",");
            // EnumerationReference is optional: it is written as "#EIN" when set and "$" when
            // null.
            if (EnumerationReference == null) p21File.Write("$");
            else if (EnumerationReference.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + EnumerationReference.EIN); }
            // Four slots in total.
            p21File.Write(")");
        }
    }
}
