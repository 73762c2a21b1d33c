// Stand-in for the CAD host's data-model API: BuiltInParameter (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        VIEW_PHASE = -1000100
    }
}
