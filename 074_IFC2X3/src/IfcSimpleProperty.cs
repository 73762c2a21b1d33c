using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Generalization of IfcProperty into a simple property singlevalue.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// NOTE The following properties represent single values of the core simple value types: <code>IfcPropertyBoundedValue</code>, <code>IfcPropertyEnumeratedValue</code>, <code>IfcPropertyListValue</code>, <code>IfcPropertyReferenceValue</code>, <code>IfcPropertySingleValue</code>, and <code>IfcPropertyTableValue</code>.
    /// </para>
    /// </remarks>
    public class IfcSimpleProperty : IfcProperty
    {

        /// <summary>Constructor for IfcSimpleProperty</summary>
        public IfcSimpleProperty()
        {
        }

        /// <summary>
        /// Writes only the two IfcProperty attributes, Name and Description. Subclasses override
        /// this method to append their own values after these two.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The name comes from the runtime type, so a subclass without an override still gets
            // its own keyword but with only these two values.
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
            // The record closes after Description, giving exactly two slots.
            p21File.Write(")");
        }
    }
}
