// Stand-in for the CAD host's data-model API: LinkLoadResult.
namespace Autodesk.Revit.DB
{
    public class LinkLoadResult : APIObject
    {
    }
}
