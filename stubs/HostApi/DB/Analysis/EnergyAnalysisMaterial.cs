// Stand-in for the CAD host's data-model API: EnergyAnalysisMaterial, a material layer of the energy model's constructions.
namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisMaterial : Element
    {
        public string MaterialName { get; set; }

        public double ThermalResistance { get; set; } = double.NaN;

        public double Thickness { get; set; } = double.NaN;

        public double ThermalConductivity { get; set; } = double.NaN;

        public double SpecificHeatCapacity { get; set; } = double.NaN;

        public double Density { get; set; } = double.NaN;

        public double Absorptance { get; set; } = double.NaN;
    }
}
