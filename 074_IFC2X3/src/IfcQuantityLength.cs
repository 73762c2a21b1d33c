/*
 * Holds a length quantity, a simple physical quantity with an optional length value, and writes it
 * as one ISO 10303-21 record with Name, Description, Unit and LengthValue as positional arguments.
 * Each null value writes $ and each derived value writes *. Unit becomes # plus the referenced
 * instance's EIN, and the rest are written inline.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcQuantityLength
    /// Subtype of IfcPhysicalSimpleQuantity
    /// </summary>
    public class IfcQuantityLength : IfcPhysicalSimpleQuantity
    {
        
        /// <remarks>
        /// IfcQuantityLength.LengthValue : optional : IfcLengthMeasure: Value applicable for this physical length quantity type.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLengthMeasure LengthValue;
        
        /// <summary>
        /// LengthValue starts null, so it writes $ until it is assigned.
        /// </summary>
        public IfcQuantityLength() : 
                base()
        {
        }
        
        /// <summary>
        /// Restates the base class's three blocks instead of calling it, because the base's closing
        /// parenthesis would leave no room for LengthValue. For example, all four attributes null
        /// gives IFCQUANTITYLENGTH($,$,$,$), and a Unit with EIN 9 changes the third argument to
        /// #9.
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
            // LengthValue is appended after Unit and written by its own WriteToP21 rather than as
            // a reference.
            if ((this.LengthValue == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.LengthValue.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.LengthValue.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}
