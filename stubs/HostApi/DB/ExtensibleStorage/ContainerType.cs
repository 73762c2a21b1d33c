// Stand-in for the CAD host's extensible storage: ContainerType, how a field holds its values.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum ContainerType
    {
        Simple,
        Array,
        Map
    }
}
