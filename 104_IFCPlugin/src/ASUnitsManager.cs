/*
 * Converts length, area and volume values between IFC units and the plugin's standard units, using
 * three scale factors fixed at construction. Each IFC-to-standard method multiplies by its factor
 * and each standard-to-IFC method divides by it, so each pair undoes the other.
 */
using IFC2X3;

namespace IFCPlugin
{
    internal class ASUnitsManager : IUnitsManager
    {
        private double _factorDist = 1.0;
        private double _factorArea = 1.0;
        private double _factorVolume = 1.0;

        /// <summary>
        /// Example: with a distance factor of 1000, an IFC length of 2.5 becomes 2500 in standard
        /// units. A factor of 0 makes the standard-to-IFC methods return infinity or NaN, as with
        /// any double division by zero.
        /// </summary>
        public ASUnitsManager(double dDistFactor, double dAreaFactor, double dVolumeFactor)
        {
            this._factorDist = dDistFactor;
            this._factorArea = dAreaFactor;
            this._factorVolume = dVolumeFactor;
        }

        public double ConvertFromStandardToIFCLengthMeasure(double value)
        {
            return value / _factorDist;
        }

        public double ConvertFromStandardToIFCAreaMeasure(double value)
        {
            return value / _factorArea;
        }

        public double ConvertFromStandardToIFCVolumeMeasure(double value)
        {
            return value / _factorVolume;
        }

        public double ConvertFromIFCLengthMeasureToStandard(double value)
        {
            return value * _factorDist;
        }

        public double ConvertFromIFCAreaMeasureToStandard(double value)
        {
            return value * _factorArea;
        }

        public double ConvertFromIFCVolumeMeasureToStandard(double value)
        {
            return value * _factorVolume;
        }
    }
}
