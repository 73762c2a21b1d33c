using System;

namespace IFC2X3
{
	/// <summary>
	/// Typed real measure for vapor permeability; values are rounded to 9 decimal places on the way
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
             // Rounding to 9 decimals means 0.0000000014 is stored as 0.000000001.
             return new IfcVaporPermeabilityMeasure() { Value = Math.Round(value, 9) };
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
