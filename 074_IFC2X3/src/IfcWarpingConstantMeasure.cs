using System;

namespace IFC2X3
{
	/// <summary>
	/// Typed real measure for warping constant; stored values keep full double precision.
	/// </summary>
	public class IfcWarpingConstantMeasure : EbInstanceModel.REAL
	{
        public IfcWarpingConstantMeasure() { }


         /// <summary>
        /// Convert double to IfcWarpingConstantMeasure
        /// </summary>
         public static implicit operator IfcWarpingConstantMeasure(double value)
        {
             // Values are stored unrounded, so small magnitudes are kept.
             return new IfcWarpingConstantMeasure() { Value = value };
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
