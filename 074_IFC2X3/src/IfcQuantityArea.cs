/*
 * Holds an area quantity, a simple physical quantity with an optional area value, and writes it as
 * one ISO 10303-21 record of four positional arguments: Name, Description, Unit and AreaValue. A
 * null value writes $ and a derived one writes *. Unit is written as a # reference to another
 * instance, and the other three write their own text.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcQuantityArea
    /// Subtype of IfcPhysicalSimpleQuantity
    /// </summary>
    public class IfcQuantityArea : IfcPhysicalSimpleQuantity
    {
        
        /// <remarks>
        /// IfcQuantityArea.AreaValue : optional : IfcAreaMeasure: Value applicable for this physical exposed surface area quantity type.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcAreaMeasure AreaValue;
        
        /// <summary>
        /// AreaValue starts null, so it writes $ until it is assigned.
        /// </summary>
        public IfcQuantityArea() : 
                base()
        {
        }
        
        /// <summary>
        /// Repeats the three blocks of IfcPhysicalSimpleQuantity.WriteToP21 rather than calling it,
        /// because that method closes the parenthesis before AreaValue could be added. For example,
        /// a Unit with EIN 5 and everything else null gives IFCQUANTITYAREA($,$,#5,$).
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
            // AreaValue comes last, after Unit, and is written inline by its own WriteToP21 rather
            // than as a reference.
            if ((this.AreaValue == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.AreaValue.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.AreaValue.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}
