// Stand-in for the CAD host's data-model API: FailureResolution, a way a posted failure can be resolved.
namespace Autodesk.Revit.DB
{
    public abstract class FailureResolution : APIObject
    {
    }
}
