// Stand-in for the CAD host's data-model API: BuiltInCategory (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_GenericModel = -2000100
    }
}
