// Stand-in for the CAD host's data-model API: PipingSystemType, a piping system type with its fluid and temperature.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipingSystemType : MEPSystemType
    {
        public ElementId FluidType { get; set; } = ElementId.InvalidElementId;
        public double FluidTemperature { get; set; }
    }
}
