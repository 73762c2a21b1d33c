// Stand-in for the CAD host's data-model API: BuiltInParameter (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        REBAR_SHAPE = -1018300,
        ROUTE_SYSTEM_CLASSIFICATION_PROPERTY = -1140330,
        RELBAR_SPLICE_TYPE_SHIFT_SIDE = -1018910,
        VIEW_DEPENDENCY_PARENT_VIEW = -1154613,
        VIEW_PHASE = -1000100
    }
}
