using System;

namespace IFC2X3
{
    /// <summary>
    /// A global holder for the active conversion service. It is null until a caller assigns it, and
    /// nothing here supplies a default.
    /// </summary>
    public class UnitsManager
    {
        /// <summary>
        /// The property is static and settable, so every caller shares one instance for the
        /// process.
        /// </summary>
        public static IUnitsManager Instance { get; set; }
    }

    /// <summary>
    /// Converts between the caller's standard units and the IFC units. Per the summaries, IFC
    /// values are metres and standard values are feet, with squared and cubed forms for area and
    /// volume.
    /// </summary>
    public interface IUnitsManager
    {
        /// <summary>
        /// Convert the passed in value to meters
        /// </summary>
        double ConvertFromStandardToIFCLengthMeasure(double value);
        /// <summary>
        /// Convert the passed in value to meters^2
        /// </summary>
        double ConvertFromStandardToIFCAreaMeasure(double value);
        /// <summary>
        /// Convert the passed in value to meters^3
        /// </summary>
        double ConvertFromStandardToIFCVolumeMeasure(double value);
        /// <summary>
        /// Convert the passed in value to feet
        /// </summary>
        double ConvertFromIFCLengthMeasureToStandard(double value);
        /// <summary>
        /// Convert the passed in value to feet^2
        /// </summary>
        double ConvertFromIFCAreaMeasureToStandard(double value);
        /// <summary>
        /// Convert the passed in value to feet^3
        /// </summary>
        double ConvertFromIFCVolumeMeasureToStandard(double value);
    }
}
