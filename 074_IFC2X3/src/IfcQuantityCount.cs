/*
 * Holds a count quantity, a simple physical quantity with an optional count value, and writes it
 * as one ISO 10303-21 record. The four arguments are Name, Description, Unit and CountValue, in
 * that order. Null values write $ and derived values write *. Unit is a # reference to another
 * instance, and the others write their own text.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcQuantityCount
    /// Subtype of IfcPhysicalSimpleQuantity
    /// </summary>
    public class IfcQuantityCount : IfcPhysicalSimpleQuantity
    {
        
        /// <remarks>
        /// IfcQuantityCount.CountValue : optional : IfcCountMeasure: Value applicable for this count quantity type.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcCountMeasure CountValue;
        
        /// <summary>
        /// CountValue starts null, so it writes $ until it is assigned.
        /// </summary>
        public IfcQuantityCount() : 
                base()
        {
        }
        
        /// <summary>
        /// Duplicates the base class's Name, Description and Unit blocks instead of calling it,
        /// since the base writes the closing parenthesis. For example, a Unit with EIN 3, a Name
        /// and nothing else set writes IFCQUANTITYCOUNT(name,$,#3,$), with the name in whatever
        /// form its own writer gives.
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
            // CountValue is the fourth and final argument and is written inline by its own
            // WriteToP21.
            if ((this.CountValue == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.CountValue.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.CountValue.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}
