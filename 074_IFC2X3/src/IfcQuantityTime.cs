/*
 * Holds a time quantity, a simple physical quantity with an optional time value, and writes it as
 * one ISO 10303-21 record. The four positional arguments are Name, Description, Unit and
 * TimeValue. A null value writes $ and a derived value writes *. Unit is a # reference to another
 * instance, and the remaining values write their own text.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcQuantityTime
    /// Subtype of IfcPhysicalSimpleQuantity
    /// </summary>
    public class IfcQuantityTime : IfcPhysicalSimpleQuantity
    {
        
        /// <remarks>
        /// IfcQuantityTime.TimeValue : optional : IfcTimeMeasure: Value applicable for this physical time quantity type.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcTimeMeasure TimeValue;
        
        /// <summary>
        /// TimeValue starts null, so it writes $ until it is assigned.
        /// </summary>
        public IfcQuantityTime() : 
                base()
        {
        }
        
        /// <summary>
        /// Copies the base class's Name, Description and Unit blocks rather than calling it, since
        /// the base already emits the closing parenthesis. For example, an instance with only
        /// TimeValue flagged IsDerived writes IFCQUANTITYTIME($,$,$,*).
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((this.Name == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Name.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.Description == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Description.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.Unit == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Unit.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    p21File.Write(("#" + this.Unit.EIN));
                }
            }
            p21File.Write(",");
            // TimeValue is the last argument and is written inline by its own WriteToP21.
            if ((this.TimeValue == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.TimeValue.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.TimeValue.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}
