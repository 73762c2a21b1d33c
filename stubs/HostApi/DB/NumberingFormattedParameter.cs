// Stand-in for the CAD host's data-model API: NumberingFormattedParameter, one parameter of a number's text with its prefix, suffix and separator.
namespace Autodesk.Revit.DB
{
    public class NumberingFormattedParameter
    {
        private NumberingParameter m_parameter;

        public void SetParameter(NumberingParameter parameter) => m_parameter = parameter;

        public NumberingParameter GetParameter() => m_parameter;

        public string Prefix { get; set; } = "";

        public string SampleValue { get; set; } = "";

        public string Suffix { get; set; } = "";

        public string Separator { get; set; } = "";
    }
}
