// Stand-in for the CAD host's data-model API: StringParameterValue, a text parameter value.
namespace Autodesk.Revit.DB
{
    public class StringParameterValue : ParameterValue
    {
        public StringParameterValue(string value) => Value = value;

        public StringParameterValue()
        {
        }

        public string Value { get; set; }
    }
}
