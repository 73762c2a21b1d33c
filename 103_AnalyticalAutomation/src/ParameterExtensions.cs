using Autodesk.Revit.DB;

namespace AnalyticalAutomation
{
    /// <summary>The node library's shortcuts to an element's built-in parameters.</summary>
    internal static class ParameterExtensions
    {
        public static Parameter GetParameterById(this Element element, BuiltInParameter parameterId)
        {
            return element?.get_Parameter(parameterId);
        }

        /// <summary>Sets the built-in parameter when the element has it; false when it has not.</summary>
        public static bool SetParameterById(this Element element, BuiltInParameter parameterId, double value)
        {
            var parameter = element?.get_Parameter(parameterId);
            return parameter != null && parameter.Set(value);
        }

        public static bool SetParameterById(this Element element, BuiltInParameter parameterId, ElementId value)
        {
            var parameter = element?.get_Parameter(parameterId);
            return parameter != null && parameter.Set(value);
        }
    }
}
