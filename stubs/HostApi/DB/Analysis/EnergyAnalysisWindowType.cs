// Stand-in for the CAD host's data-model API: EnergyAnalysisWindowType, the glazing of an energy model opening.
namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisWindowType : Element
    {
        public string WindowTypeName { get; set; } = "";

        public double Transmittance { get; set; } = double.NaN;

        public double ThermalTransmittance { get; set; } = double.NaN;

        public double SolarHeatGainCoefficient { get; set; } = double.NaN;

        /// <summary>The solar heat gain coefficient by incident angle (0 to 90 degrees); empty when unknown.</summary>
        public System.Collections.Generic.Dictionary<double, double> SolarHeatGainCoefficients { get; } = new System.Collections.Generic.Dictionary<double, double>();

        public System.Collections.Generic.IDictionary<double, double> GetSolarHeatGainCoefficientsForSolarIndicientAngles() => new System.Collections.Generic.Dictionary<double, double>(SolarHeatGainCoefficients);
    }
}
