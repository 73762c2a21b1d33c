// Stand-in for the CAD host's data-model API: DuctFlowConfigurationType, how a duct connector's flow is given.
namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctFlowConfigurationType
    {
        Calculated,
        Preset,
        DuctSystem
    }
}
