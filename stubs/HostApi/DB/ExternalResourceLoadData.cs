// Stand-in for the CAD host's data-model API: ExternalResourceLoadData.
namespace Autodesk.Revit.DB
{
    public class ExternalResourceLoadData : APIObject
    {
    }
}
