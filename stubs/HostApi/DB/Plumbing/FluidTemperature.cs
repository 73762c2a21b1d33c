// Stand-in for the CAD host's data-model API: FluidTemperature, a fluid's density and viscosity at one temperature.
namespace Autodesk.Revit.DB.Plumbing
{
    public class FluidTemperature
    {
        public double Temperature { get; set; }
        public double Density { get; set; }
        public double Viscosity { get; set; }
    }
}
