/*
 * Wraps a volumetric flow rate real with no unit conversion: incoming doubles are rounded to nine
 * decimals and reads return the stored value unchanged.
 */
using System;

namespace IFC2X3
{
	public class IfcVolumetricFlowRateMeasure : EbInstanceModel.REAL
	{
        public IfcVolumetricFlowRateMeasure() { }


         /// <summary>
        /// Convert double to IfcVolumetricFlowRateMeasure
        /// </summary>
         public static implicit operator IfcVolumetricFlowRateMeasure(double value)
        {
             // So 1.23456789012 is stored as 1.23456789.
             return new IfcVolumetricFlowRateMeasure() { Value = Math.Round(value, 9) };
        }

        /// <summary>
        /// Convert IfcVolumetricFlowRateMeasure to double
        /// </summary>
        public static implicit operator double(IfcVolumetricFlowRateMeasure obj)
        {
            return obj.Value;
        }
	}	
}
