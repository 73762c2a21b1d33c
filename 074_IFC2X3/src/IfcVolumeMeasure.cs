/*
 * Wraps a volume real that converts through UnitsManager.Instance when one exists: incoming
 * doubles are converted then rounded, and reads convert the stored value back; with no instance
 * only the rounding applies.
 */
using System;

namespace IFC2X3
{
	public class IfcVolumeMeasure : EbInstanceModel.REAL
	{
        public IfcVolumeMeasure() { }


         /// <summary>
        /// Convert double to IfcVolumeMeasure
        /// </summary>
         public static implicit operator IfcVolumeMeasure(double value)
        {
             if (UnitsManager.Instance != null)
             {
                 value = UnitsManager.Instance.ConvertFromStandardToIFCVolumeMeasure(value);
             }
             
             // Rounding to nine decimals follows conversion, so a converted 0.0000000004 is stored
             // as 0.
             return new IfcVolumeMeasure() { Value = Math.Round(value, 9) };
        }

        /// <summary>
        /// Convert IfcVolumeMeasure to double
        /// </summary>
        public static implicit operator double(IfcVolumeMeasure obj)
        {
            if (UnitsManager.Instance != null)
            {
                return UnitsManager.Instance.ConvertFromIFCVolumeMeasureToStandard(obj.Value);
            }
            else
            {
                return obj.Value;
            }
        }
	}	
}
