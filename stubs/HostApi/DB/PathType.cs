// Stand-in for the CAD host's data-model API: PathType, how a referenced file's path is stored.
namespace Autodesk.Revit.DB
{
    public enum PathType
    {
        Relative,
        Absolute,
        Server,
        Cloud
    }
}
