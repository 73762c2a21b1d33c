// Stand-in for the CAD host's data-model API: ExternalDataPropertyInfo, one property an external-data server lists.
namespace Autodesk.Revit.DB.ExternalData
{
    public class ExternalDataPropertyInfo : APIObject
    {
    }
}
