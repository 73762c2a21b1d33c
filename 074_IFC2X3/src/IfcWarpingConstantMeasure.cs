using System;

namespace IFC2X3
{
	/// <summary>
	/// Typed real measure for warping constant; stored values are rounded to 9 decimal places.
	/// </summary>
	public class IfcWarpingConstantMeasure : EbInstanceModel.REAL
	{
        public IfcWarpingConstantMeasure() { }


         /// <summary>
        /// Convert double to IfcWarpingConstantMeasure
        /// </summary>
         public static implicit operator IfcWarpingConstantMeasure(double value)
        {
             // Values smaller than 0.0000000005 in magnitude round to zero.
             return new IfcWarpingConstantMeasure() { Value = Math.Round(value, 9) };
        }

        /// <summary>
        /// Convert IfcWarpingConstantMeasure to double
        /// </summary>
        public static implicit operator double(IfcWarpingConstantMeasure obj)
        {
            return obj.Value;
        }
	}	
}
