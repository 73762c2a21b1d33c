/*
 * Puts an alignment's name, description and displayed start and end stations on its element as
 * parameters, and writes new values into them. AttachCell has to run on an element before any
 * setter, because each setter looks the parameter up and calls Set on it with no check, so the
 * parameter must already exist.
 */
namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// The alignment's user-facing values, kept as parameters of its element.
    /// </summary>
    internal static class AlignmentCell
    {
        internal static void AttachCell(Element element)
        {
            void Attach(string name, object value, BuiltInParameter id)
            {
                // Only a missing parameter is added, so calling AttachCell again leaves values
                // already stored as they are.
                if (element.get_Parameter(id) == null)
                    element.AddParameter(new Parameter(name, value, id));
            }
            Attach("Name", "", BuiltInParameter.RVT_ALIGNMENT_PARAM_NAME);
            Attach("Description", "", BuiltInParameter.RVT_ALIGNMENT_PARAM_DESCRIPTION);
            Attach("Displayed Start Station", 0.0, BuiltInParameter.RVT_ALIGNMENT_PARAM_DISPLYED_START_STATION);
            Attach("Displayed End Station", 0.0, BuiltInParameter.RVT_ALIGNMENT_PARAM_DISPLYED_END_STATION);
        }

        /// <summary>
        /// A null name or description is stored as an empty string.
        /// </summary>
        internal static void SetName(Element element, string name) => element.get_Parameter(BuiltInParameter.RVT_ALIGNMENT_PARAM_NAME).Set(name ?? "");
        internal static void SetDescription(Element element, string description) => element.get_Parameter(BuiltInParameter.RVT_ALIGNMENT_PARAM_DESCRIPTION).Set(description ?? "");
        internal static void SetDisplayedStartStation(Element element, double station) => element.get_Parameter(BuiltInParameter.RVT_ALIGNMENT_PARAM_DISPLYED_START_STATION).Set(station);
        internal static void SetDisplayedEndStation(Element element, double station) => element.get_Parameter(BuiltInParameter.RVT_ALIGNMENT_PARAM_DISPLYED_END_STATION).Set(station);
    }
}
