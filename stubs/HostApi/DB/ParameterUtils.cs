// Stand-in for the CAD host's data-model API: ParameterUtils, questions about parameter ids.
namespace Autodesk.Revit.DB
{
    public static class ParameterUtils
    {
        /// <summary>Built-in parameters have negative ids below the invalid id.</summary>
        public static bool IsBuiltInParameter(ElementId id) => id != null && id.Value < -1;
    }
}
