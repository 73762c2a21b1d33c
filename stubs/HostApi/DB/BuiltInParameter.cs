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
        RVT_ALIGNMENT_PARAM_NAME = -1180300,
        RVT_ALIGNMENT_PARAM_DESCRIPTION = -1180301,
        RVT_ALIGNMENT_PARAM_DISPLYED_START_STATION = -1180302,
        RVT_ALIGNMENT_PARAM_DISPLYED_END_STATION = -1180303,
        VIEW_PHASE_FILTER = -1000103,
        VIEW_PHASE = -1000100
    }
}
