// Stand-in for the CAD host's data-model API: PipeFittingAndAccessoryData.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeFittingAndAccessoryData : APIObject
    {
    }
}
