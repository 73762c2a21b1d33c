using System;

namespace IFC2X3
{
	/// <summary>
	/// Typed real measure for warping moment; stored values are rounded to 9 decimal places.
	/// </summary>
	public class IfcWarpingMomentMeasure : EbInstanceModel.REAL
	{
        public IfcWarpingMomentMeasure() { }


         /// <summary>
        /// Convert double to IfcWarpingMomentMeasure
        /// </summary>
         public static implicit operator IfcWarpingMomentMeasure(double value)
        {
             // Rounding here means a double round trip can differ from the original input.
             return new IfcWarpingMomentMeasure() { Value = Math.Round(value, 9) };
        }

        /// <summary>
        /// Convert IfcWarpingMomentMeasure to double
        /// </summary>
        public static implicit operator double(IfcWarpingMomentMeasure obj)
        {
            return obj.Value;
        }
	}	
}
