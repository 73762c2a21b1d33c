using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Simple property with an upper and lower bound value used to describe properties that are related to a quantity that has a range of allowed values. Sending system is permitted to show other information. But this <code>IfcPropertyBoundedValue</code> is conditioned by this upper and lower bound values.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// Simple property with an upper and lower bound value used to describe properties that are related to a quantity that has a range of allowed values.
    /// </para>
    /// </remarks>
    public class IfcPropertyBoundedValue : IfcSimpleProperty
    {
        /// <summary>
        /// The upper bound value range.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// The upper bound value range.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcValue UpperBoundValue;


        /// <summary>
        /// The lower bound value range.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// The lower bound value range.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcValue LowerBoundValue;


        /// <summary>
        /// The unit specification of the values of the property.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// The unit specification of the values of the property.
        /// </para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcUnit Unit;

        /// <summary>Constructor for IfcPropertyBoundedValue</summary>
        public IfcPropertyBoundedValue()
        {
        }

        /// <summary>
        /// Record order is Name, Description, UpperBoundValue, LowerBoundValue, Unit. The upper
        /// bound comes before the lower bound.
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
            // The select wrappers are tested through .Value, so UpperBoundValue, LowerBoundValue
            // and Unit must themselves be non-null. A null wrapper throws instead of writing "$".
            if (UpperBoundValue.Value == null) p21File.Write("$");
            else if (UpperBoundValue.Value.IsDerived) p21File.Write("*");
            else { UpperBoundValue.WriteToP21(p21File); }
            p21File.Write(",");
            if (LowerBoundValue.Value == null) p21File.Write("$");
            else if (LowerBoundValue.Value.IsDerived) p21File.Write("*");
            else { LowerBoundValue.WriteToP21(p21File); }
            p21File.Write(",");
            // Unit follows the same wrapper rule as the two bounds: an empty wrapper writes "$", a
            // missing wrapper throws.
            if (Unit.Value == null) p21File.Write("$");
            else if (Unit.Value.IsDerived) p21File.Write("*");
            else { Unit.WriteToP21(p21File); }
            // Five slots in total. Name and Description come first because they are inherited.
            p21File.Write(")");
        }
    }
}
