// Stand-in for the CAD host's data-model API: RegenerationOption, when the host regenerates the model for an add-in.
namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption
    {
        Manual = 1
    }
}
