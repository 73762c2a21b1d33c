/*
 * Holds a weight quantity, a simple physical quantity with an optional mass value, and writes it
 * as one ISO 10303-21 record. The four positional arguments are Name, Description, Unit and
 * WeightValue. A null value writes $ and a derived one writes *. Unit is a # reference to another
 * instance, while the other values write their own text.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcQuantityWeight
    /// Subtype of IfcPhysicalSimpleQuantity
    /// </summary>
    public class IfcQuantityWeight : IfcPhysicalSimpleQuantity
    {
        
        /// <remarks>
        /// IfcQuantityWeight.WeightValue : optional : IfcMassMeasure: Value applicable for this physical mass quantity type.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcMassMeasure WeightValue;
        
        /// <summary>
        /// WeightValue starts null, so it writes $ until it is assigned.
        /// </summary>
        public IfcQuantityWeight() : 
                base()
        {
        }
        
        /// <summary>
        /// Rewrites the base class's Name, Description and Unit blocks instead of calling it, since
        /// the base closes the argument list before WeightValue could follow. For example, all four
        /// null gives IFCQUANTITYWEIGHT($,$,$,$), and a derived Unit turns the third argument into
        /// *.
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
            // WeightValue is the final argument and is written inline by its own WriteToP21.
            if ((this.WeightValue == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.WeightValue.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.WeightValue.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}
