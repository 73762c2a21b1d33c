// Stand-in for the CAD host's data-model API: ExternalResourceUIBrowseResultType.
namespace Autodesk.Revit.DB
{
    public enum ExternalResourceUIBrowseResultType
    {
        Cancelled,
        Succeeded,
        Failed
    }
}
