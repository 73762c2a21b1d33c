/*
 * Holds a volume quantity, a simple physical quantity with an optional volume value, and writes it
 * as one ISO 10303-21 record. The record's four positional arguments are Name, Description, Unit
 * and VolumeValue. Null values write $ and derived values write *. Unit is written as # plus the
 * referenced unit's EIN, and the others are written by their own WriteToP21.
 */
namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcQuantityVolume
    /// Subtype of IfcPhysicalSimpleQuantity
    /// </summary>
    public class IfcQuantityVolume : IfcPhysicalSimpleQuantity
    {
        
        /// <remarks>
        /// IfcQuantityVolume.VolumeValue : optional : IfcVolumeMeasure: Value applicable for this physical volume quantity type.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcVolumeMeasure VolumeValue;
        
        /// <summary>
        /// VolumeValue starts null, so it writes $ until it is assigned.
        /// </summary>
        public IfcQuantityVolume() : 
                base()
        {
        }
        
        /// <summary>
        /// Repeats the base class's three blocks rather than calling it, because the base ends with
        /// a closing parenthesis that would cut off VolumeValue. For example, a Unit with EIN 11
        /// and everything else null gives IFCQUANTITYVOLUME($,$,#11,$).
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
            // VolumeValue follows Unit as the fourth argument and is written inline, not as a
            // reference.
            if ((this.VolumeValue == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.VolumeValue.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.VolumeValue.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}
