// Stand-in for the CAD host's data-model API: SynchronizeWithCentralOptions.
namespace Autodesk.Revit.DB
{
    public class SynchronizeWithCentralOptions : APIObject
    {
    }
}
