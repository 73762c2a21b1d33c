// Stand-in for the CAD host's data-model API: ExternalDataTypeStatus, the state of a piece of external data.
namespace Autodesk.Revit.DB.ExternalData
{
    public enum ExternalDataTypeStatus
    {
    }
}
