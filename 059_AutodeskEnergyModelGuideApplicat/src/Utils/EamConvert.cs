/*
 * Converts lengths between feet and millimetres with the exact factor of 304.8 mm per foot; for
 * example, 10 ft gives 3048 mm.
 */
namespace Autodesk.EnergyModelGuide.Application.Utils
{
    public class EamConvert
    {
        public static double FeetToMillimeters(double feet)
        {
            const double MillimetersInFoot = 304.8;
            return feet * MillimetersInFoot;
        }

        public static double MillimetersToFeet(double millimeters)
        {
            const double MillimetersInFoot = 304.8;
            return millimeters / MillimetersInFoot;
        }
    }
}
