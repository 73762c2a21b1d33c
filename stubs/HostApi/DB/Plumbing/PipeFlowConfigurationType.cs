// Stand-in for the CAD host's data-model API: PipeFlowConfigurationType, how a pipe connector's flow is given.
namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeFlowConfigurationType
    {
        Calculated,
        Preset,
        PipeSystem,
        FixtureUnits,
        NotPreset
    }
}
