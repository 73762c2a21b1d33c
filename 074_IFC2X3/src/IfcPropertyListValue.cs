using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Simple property with a list of single values of simple value types that are defined by an express enumeration.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// Simple property with a list defined of single values of simple value types that are defined by an express enumeration. The property is assigned to an Object Type.
    /// </para>
    /// </remarks>
    public class IfcPropertyListValue : IfcSimpleProperty
    {
        /// <summary>
        /// The list of values that is assigned to this property.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// The list of values that is assigned to this property.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcValue> ListValues;


        /// <summary>
        /// The unit specification of the single property values.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// The unit specification of the list of values.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcUnit Unit;

        /// <summary>Constructor for IfcPropertyListValue</summary>
        public IfcPropertyListValue()
        {
        }

        /// <summary>
        /// Four slots: Name, Description, ListValues, Unit.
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
            // ListValues must not be null. The list is written in its stored order.
            ListValues.WriteToP21(p21File);
            p21File.Write(",");
            // The Unit wrapper must exist. An empty wrapper writes "$", while a null wrapper
            // throws.
            if (Unit.Value == null) p21File.Write("$");
            else if (Unit.Value.IsDerived) p21File.Write("*");
            else { Unit.WriteToP21(p21File); }
            p21File.Write(")");
        }
    }
}
