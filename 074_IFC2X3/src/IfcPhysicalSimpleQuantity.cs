/*
 * Adds an optional unit reference to a named physical quantity and writes Name, Description and
 * Unit as one ISO 10303-21 record. A null value writes $ and a derived value writes *. Name and
 * Description write their own text, while Unit becomes a # reference.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcPhysicalSimpleQuantity
    /// Subtype of IfcPhysicalQuantity
    /// ABSTRACT SUPERTYPE OF (ONEOF(IfcQuantityArea, IfcQuantityCount, IfcQuantityLength,
    /// IfcQuantityTime, IfcQuantityVolume, IfcQuantityWeight))
    /// </summary>
    public class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity
    {
        
        /// <remarks>
        /// IfcPhysicalSimpleQuantity.Unit : optional : IfcNamedUnit: The unit of measure applicable to this physical quantity value.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcNamedUnit Unit;
        
        /// <summary>
        /// Unit starts null and is written as $ until it is assigned.
        /// </summary>
        public IfcPhysicalSimpleQuantity() : 
                base()
        {
        }
        
        /// <summary>
        /// Each quantity subclass in this document overrides this method and repeats these three
        /// blocks before its own value. The shared prefix of the argument list therefore has to
        /// stay in step with all of them. For example, a record with all three null is
        /// IFCPHYSICALSIMPLEQUANTITY($,$,$).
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
                    // Unit names another instance, so it is written as # and that instance's EIN;
                    // a unit with EIN 7 appears as #7.
                    p21File.Write(("#" + this.Unit.EIN));
                }
            }
            p21File.Write(")");
        }
    }
}
