// Stand-in for the CAD host's data-model API: PipingSystemType, a piping system type with its fluid and temperature (read from its parameters).
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipingSystemType : MEPSystemType
    {
        public ElementId FluidType => get_Parameter(BuiltInParameter.RBS_PIPE_FLUID_TYPE_PARAM)?.AsElementId() ?? ElementId.InvalidElementId;
        public double FluidTemperature => get_Parameter(BuiltInParameter.RBS_PIPE_FLUID_TEMPERATURE_PARAM)?.AsDouble() ?? 0;
    }
}
