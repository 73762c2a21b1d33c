// Stand-in for the CAD host's data-model API: StorageType.
namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        None,
        Integer,
        Double,
        String,
        ElementId
    }
}
