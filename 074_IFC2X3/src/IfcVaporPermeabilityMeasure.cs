using System;

namespace IFC2X3
{
	/// <summary>
	/// Typed real measure for vapor permeability; values are stored as given on the way
	/// in.
	/// </summary>
	public class IfcVaporPermeabilityMeasure : EbInstanceModel.REAL
	{
        public IfcVaporPermeabilityMeasure() { }


         /// <summary>
        /// Convert double to IfcVaporPermeabilityMeasure
        /// </summary>
         public static implicit operator IfcVaporPermeabilityMeasure(double value)
        {
             // Stored as given, so 0.0000000014 is stored as 0.0000000014.
             return new IfcVaporPermeabilityMeasure() { Value = value };
        }

        /// <summary>
        /// Convert IfcVaporPermeabilityMeasure to double
        /// </summary>
        public static implicit operator double(IfcVaporPermeabilityMeasure obj)
        {
            return obj.Value;
        }
	}	
}
